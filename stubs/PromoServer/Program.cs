// Stand-in for the promotion server (an ad service that cannot be had): an HTTP listener on 127.0.0.1 that answers the game's
// request path with the promotion XML of data/promotion.xml and serves the images it names from data/images; anything else is a 404.
using System;
using System.IO;
using System.Net;

namespace PromoServer
{
	public static class Program
	{
		// The path of the game's request (CrossPromotionScript2); its query (game, platform, language, ...) is not read.
		public const string requestPath = "/gameserver/Helper.action";

		public static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: PromoServer <port> [data folder]");
				return 2;
			}
			string folder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
			HttpListener listener = Listen(port);
			Console.WriteLine("promotion server on 127.0.0.1:" + port + ", data " + folder);
			Serve(listener, folder, Console.Out);
			return 0;
		}

		public static HttpListener Listen(int port)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			return listener;
		}

		// Answers requests one by one until the listener is stopped; each is logged as "GET <path and query> <status>".
		public static void Serve(HttpListener listener, string folder, TextWriter log)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				string path = context.Request.Url.AbsolutePath;
				string file = null;
				if (path == requestPath)
				{
					file = Path.Combine(folder, "promotion.xml");
					context.Response.ContentType = "text/xml";
				}
				else if (path.StartsWith("/images/"))
				{
					file = Path.Combine(folder, "images", Path.GetFileName(path));
					context.Response.ContentType = "image/png";
				}
				byte[] body = file != null && File.Exists(file) ? File.ReadAllBytes(file) : null;
				context.Response.StatusCode = body != null ? 200 : 404;
				log.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " " + context.Response.StatusCode);
				if (body != null)
				{
					context.Response.OutputStream.Write(body, 0, body.Length);
				}
				context.Response.Close();
			}
		}
	}
}
