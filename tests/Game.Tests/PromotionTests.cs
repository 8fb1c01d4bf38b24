/*
 * Runs the promotion scene through Play against a local promotion server and checks the game's log
 * lines, saved prefs, timings and the requests the server answered. The Server fixture is built
 * once for the class. It picks a free loopback port, serves a data folder on a background thread
 * and records each answered request. Each test instance points PROMO_SERVER at that server in its
 * constructor and clears it in Dispose, so a test that changes the variable doesn't carry it into
 * the next.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Game.Tests
{
	// The promotion scene against the promotion server stand-in (stubs/PromoServer), started on a free port and named by PROMO_SERVER.
	public class PromotionTests : IClassFixture<PromotionTests.Server>, IDisposable
	{
		/// <summary>
		/// Built once by xUnit and shared by every test in the class, so Requests() accumulates
		/// across tests.
		/// </summary>
		public class Server : IDisposable
		{
			/// <summary>
			/// Host and port only, with no scheme, as written into PROMO_SERVER.
			/// </summary>
			public readonly string address;
			private readonly HttpListener listener;
			/// <summary>
			/// The serving thread writes here only through the synchronized wrapper made in the
			/// constructor.
			/// </summary>
			private readonly StringWriter log = new StringWriter();

			public Server() : this(Path.Combine(AppContext.BaseDirectory, "data"))
			{
			}

			// A server answering from another data folder.
			internal Server(string folder)
			{
				// Binding port 0 lets the system pick a free port; the probe is stopped again so
				// the server can take that port.
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				// The listener is made on this thread before serving starts, so the field is set
				// by the time Dispose closes it.
				listener = PromoServer.Program.Listen(port);
				TextWriter writer = TextWriter.Synchronized(log);
				// A background thread doesn't keep the test process alive after the run.
				new Thread(() => PromoServer.Program.Serve(listener, folder, writer)) { IsBackground = true }.Start();
				address = "127.0.0.1:" + port;
			}

			// The requests the server answered so far, one a line ("GET <path and query> <status>").
			public string Requests()
			{
				lock (log)
				{
					return log.ToString();
				}
			}

			public void Dispose()
			{
				// Only the listener is closed; the serving thread isn't joined.
				listener.Close();
			}
		}

		private readonly Server server;

		public PromotionTests(Server server)
		{
			this.server = server;
			// xUnit makes a new instance per test, so every test starts with the shared server's
			// address.
			Environment.SetEnvironmentVariable("PROMO_SERVER", server.address);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("PROMO_SERVER", null);
		}

		/// <summary>
		/// The script taps the tile at 0.5 s and waits 1.5 s, so the list has slid in before the
		/// rest of the script runs.
		/// </summary>
		private const string slideIn = "wait 0.5\ntap MoreAppsTile\nwait 1.5\n";

		[Fact]
		public void CrossPromotionDownloadsTheXmlAndTheImageAndKeepsOneInstanceAcrossScenes()
		{
			Play play = Play.Run("Promotion", "wait 1\nload Promotion\nwait 0.5\nshow MoreAppsTile/PromotionalImage\nquit");

			Assert.True(play.Has("log URL USED: http://gt.promoserver.example:8080/gameserver/Helper.action?gamePlay&gid=23&pid=android_Stand-in&lang=English"));
			Assert.True(play.Has("log Adding promo text: moreapps,More apps"));
			Assert.True(play.Has("log Mini game statistics: http://gt.promoserver.example:8080/gameserver/Statistics.action gid=23 pid=android_Stand-in"));
			Assert.True(play.Has("log Texture Downloaded Successfully"));
			// Each pref is a key and a value separated by a tab.
			string prefs = File.ReadAllText(Path.Combine(Play.data, "prefs.txt"));
			Assert.Contains("reviewUsLink\tmarket://details?id=com.example.toto", prefs);
			Assert.Contains("subscribeLink\thttp://gt.promoserver.example:8080/gameserver/Subscribe.action", prefs);
			Assert.Contains("facebooklike\thttp://www.facebook.example/totogames", prefs);
			Assert.Contains("GET /images/moreapps.png 200", server.Requests());
			// The kept instance has the image: the new scene's tile shows it at once, without a second pop-in.
			Assert.InRange(play.When("anim MoreAppsTile moreappspopin", 1f), 1f, 1.1f);
			Assert.True(play.Has("show MoreAppsTile/PromotionalImage active True position (-2.0, 1.4, 0.0) rotation (0.0, 0.0, 0.0) texture 48x24"));
			// A single popup sound shows that only the first scene's tile popped in.
			Assert.Single(play.All("sound popup"));
		}

		[Fact]
		public void TheSessionTimeOfTheLastRunGoesWithTheNextRequest()
		{
			// The first run has no earlier session to report; it waits 3 s, so the next run's
			// request carries sessiontime=3.
			Assert.DoesNotContain("sessiontime", Play.Run("Promotion", "wait 3\nquit").All("URL USED")[0]);
			Assert.Contains("&sessiontime=3", Play.Again("Promotion", "quit").All("URL USED")[0]);
		}

		[Fact]
		public void WithoutServerTheTileStaysLoadingAndNothingFails()
		{
			// Cleared for this test only; Dispose clears it again afterwards.
			Environment.SetEnvironmentVariable("PROMO_SERVER", null);
			Play play = Play.Run("Promotion", "wait 1\ntap MoreAppsTile\nwait 1\nkey escape\nshow MoreAppsTile/LoadingImage\nshow MoreAppsTile/PromotionalImage\nquit");

			Assert.True(play.Has("log WWW Error: unreachable"));
			// With no image, the loading image keeps its renderer and the promotional image gets
			// no texture.
			Assert.DoesNotContain("renderer off", play.All("show MoreAppsTile/LoadingImage")[0]);
			Assert.DoesNotContain("texture", play.All("show MoreAppsTile/PromotionalImage")[0]);
			Assert.False(play.Has("anim MoreAppsTile") || play.Has("sound popup") || play.Has("anim Promotion"));
			// The spaces match only the lower-case word, so the expected "WWW Error" line doesn't
			// count.
			Assert.False(play.Has(" error "));
		}

		[Fact]
		public void TheTileShowsTheImageAndTheMoreAppsTextAndPopsInWithItsSound()
		{
			Play play = Play.Run("Promotion", "wait 0.5\nshow MoreAppsTile/PromotionalImage\nshow MoreAppsTile/LoadingImage\nshow MoreAppsText\nquit");

			Assert.True(play.Has("texture 48x24"));
			Assert.True(play.Has("show MoreAppsTile/LoadingImage active True position (-2.0, 1.4, 0.0) rotation (0.0, 0.0, 0.0) renderer off"));
			Assert.True(play.Has("show MoreAppsText active True position (-2.0, 1.0, 0.0) rotation (0.0, 0.0, 0.0) text More apps"));
			float popIn = play.When("anim MoreAppsTile moreappspopin");
			// The pop-in starts 0.1 to 0.2 s in, and its sound follows 0.15 to 0.25 s after that.
			Assert.InRange(popIn, 0.1f, 0.2f);
			Assert.InRange(play.When("sound popup") - popIn, 0.15f, 0.25f);
		}

		[Fact]
		public void TheListSlidesInListsTheGamesLoadsTheirImagesScrollsAndOpensAGame()
		{
			// The tap at 704 346 opens a game by screen position, and the drag moves the content
			// 40 px left in 0.2 s.
			Play play = Play.Run("Promotion", slideIn + "show Headline/name\nshow PromotionButton(Clone)/text\nshow PromotionButton(Clone)/Image\ntap 704 346\n" +
				"drag 600 300 560 300 0.2\nshow contentcontainer\nwait 1\nshow contentcontainer\ntap Cross\nwait 1\nquit");

			// The slide-in starts just after the 0.5 s tap in slideIn.
			Assert.InRange(play.When("anim Promotion crosspromotionslidein"), 0.5f, 0.6f);
			Assert.True(play.Has("show Headline/name active True position (-0.8, -0.8, -0.2) rotation (0.0, 0.0, 0.0) text Toto's Friends"));
			Assert.True(play.Has("show PromotionButton(Clone)/text active True position (0.2, 0.1, -0.2) rotation (0.0, 0.0, 0.0) text Panda Bakery"));
			Assert.True(play.Has("show PromotionButton(Clone)/Image active True position (0.2, 0.2, -0.2) rotation (0.0, 0.0, 0.0) texture 32x32"));
			Assert.Contains("GET /images/game9.png 200", server.Requests());
			// The sixth game stands second in the second column of the grid.
			Assert.True(play.Has("url market://details?id=com.example.game6"));
			// Released at -0.2, the content glides on.
			Assert.True(play.Has("show contentcontainer active True position (-0.2, -0.3, 0.0)"));
			// After a second the glide from -0.2 has come to rest at -0.6.
			Assert.True(play.Has("show contentcontainer active True position (-0.6, -0.3, 0.0)"));
			Assert.True(play.When("anim Promotion crosspromotionslideout") > 0f);
		}

		[Fact]
		public void TheSecondTimeTheImagesComeFromTheCache()
		{
			// The first run downloads the images; "before" marks the log's length, so only the
			// second run's requests are checked.
			Play.Run("Promotion", slideIn + "quit");
			string before = server.Requests();
			Play play = Play.Again("Promotion", slideIn + "show PromotionButton(Clone)/Image\nquit");

			Assert.False(play.Has("log not has:"));
			Assert.Equal(10, play.All("log file:///").Count);
			Assert.True(play.Has("texture 32x32"));
			Assert.DoesNotContain("/images/game", server.Requests().Substring(before.Length));
		}

		// An image the server cannot send is passed over: the games after it still get theirs.
		[Fact]
		public void AnImageThatFailsToDownloadIsPassedOver()
		{
			// A copy of the data folder without game1.png, so the server answers 404 for that one
			// image.
			string folder = Play.data + "-missing";
			string data = Path.Combine(AppContext.BaseDirectory, "data");
			Directory.CreateDirectory(Path.Combine(folder, "images"));
			File.Copy(Path.Combine(data, "promotion.xml"), Path.Combine(folder, "promotion.xml"), true);
			foreach (string image in Directory.GetFiles(Path.Combine(data, "images"), "*.png"))
			{
				if (Path.GetFileName(image) != "game1.png")
				{
					File.Copy(image, Path.Combine(folder, "images", Path.GetFileName(image)), true);
				}
			}
			// A second server on its own port; the using block closes its listener when the test
			// ends.
			using (Server missing = new Server(folder))
			{
				Environment.SetEnvironmentVariable("PROMO_SERVER", missing.address);
				Play play = Play.Run("Promotion", slideIn + "quit");

				Assert.True(play.Has("log WWW Error: 404"));
				// The game after the failed one still gets its image.
				Assert.Contains("GET /images/game9.png 200", missing.Requests());
			}
		}

		[Fact]
		public void PastTheEndTheListSpringsBack()
		{
			Play play = Play.Run("Promotion", slideIn + "drag 600 300 640 300 0.2\nshow contentcontainer\nwait 1\nshow contentcontainer\nquit");

			// Dragged 40 px right past the start, the content stands at 0.1 and springs back to
			// 0.0 within a second.
			Assert.True(play.Has("show contentcontainer active True position (0.1, -0.3, 0.0)"));
			Assert.True(play.Has("show contentcontainer active True position (0.0, -0.3, 0.0)"));
		}

		[Fact]
		public void TheBackKeySlidesTheListOutOnlyWhenItIsShownAndItSlidesInAgain()
		{
			// The first escape slides the list out, and the second finds it hidden and does
			// nothing. The tap brings it in again, giving one slide-out and two slide-ins.
			Play play = Play.Run("Promotion", slideIn + "key escape\nwait 1\nkey escape\ntap MoreAppsTile\nwait 1\nquit");

			Assert.Single(play.All("anim Promotion crosspromotionslideout"));
			Assert.Equal(2, play.All("anim Promotion crosspromotionslidein").Count);
		}
	}
}
