// Stand-in for UnityEngine.WWW (Unity 4 engine): file:// read from disk; http(s):// fetched from the host named by PROMO_SERVER, never the real one.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly string m_url;
		readonly Task fetch;
		volatile bool done;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url)
		{
			m_url = url;
			fetch = Task.Run(() => Fetch());
		}

		// host: a coroutine that yields this download resumes once it has ended (no game time passes while it runs)
		internal bool Finish()
		{
			fetch.Wait();
			return true;
		}

		void Fetch()
		{
			try
			{
				if (m_url.StartsWith("file://"))
				{
					// "file:///" + an absolute path (four slashes) names that path, as on a device
					m_bytes = File.ReadAllBytes(new Uri(m_url.StartsWith("file:////") ? m_url.Remove(7, 1) : m_url).LocalPath);
				}
				else if (m_url.StartsWith("http://") || m_url.StartsWith("https://"))
				{
					string server = Environment.GetEnvironmentVariable("PROMO_SERVER");
					if (string.IsNullOrEmpty(server))
					{
						m_error = "unreachable";
						return;
					}
					Uri uri = new Uri(m_url);
					string local = "http://" + server.TrimEnd('/') + uri.PathAndQuery;
					HttpResponseMessage response = client.GetAsync(local).Result;
					if (!response.IsSuccessStatusCode)
					{
						m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
						return;
					}
					m_bytes = response.Content.ReadAsByteArrayAsync().Result;
				}
				else
				{
					m_error = "unsupported URL";
				}
			}
			catch (Exception e)
			{
				Exception inner = e is AggregateException && e.InnerException != null ? e.InnerException : e;
				m_error = inner.Message;
			}
			finally
			{
				done = true;
			}
		}

		public string url
		{
			get { return m_url; }
		}

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return done ? 1f : 0f; }
		}

		public string error
		{
			get { return done ? m_error : null; }
		}

		public byte[] bytes
		{
			get { return done ? m_bytes : new byte[0]; }
		}

		public int size
		{
			get { return bytes.Length; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.name = m_url;
				return t;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			tex.LoadImage(bytes);
		}

		public void Dispose()
		{
		}
	}
}
