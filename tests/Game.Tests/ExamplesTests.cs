using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	// The maker's SDK example: the hub "allexamples" with the overlay (parents page behind the parent lock, info pop-up,
	// rate-me pop-up, promo page). The overlay loads at 0.07 s.
	public class ExamplesTests
	{
		/// <summary>
		/// Taps ParentsButton 1 s in, after the overlay (0.07 s); the lock is shown 0.5 s later.
		/// </summary>
		private const string lockShown = "wait 1\ntap ParentsButton\nwait 0.5\n";

		// What a parent does at the lock: reads the number of taps it asks for (a run of the same start up to the lock
		// shows it; the seeded run asks the same again), then taps that often (or more), 0.3 s apart.
		private static string Taps(string before, int extra = 0)
		{
			// The look run starts from the same saved state as the run that uses the script, so it
			// is asked the same number.
			Play look = Play.Again("allexamples", before + "show TextTapNumber\nquit");
			string number = look.All("show TextTapNumber").Last().Split(' ').Last();
			// "three" is at index 1, so 1 + 2 = 3 taps. An unknown word gives -1 + 2 = 1, and the
			// next check fails.
			int taps = Array.IndexOf(new[] { "two", "three", "four", "five" }, number) + 2 + extra;
			Assert.True(taps >= 2 + extra, "no tap number shown: " + number);
			// Then 1.2 s pass before the next step of the script.
			return before + string.Concat(Enumerable.Repeat("tap TapArea\nwait 0.3\n", taps)) + "wait 1.2\n";
		}

		[Fact]
		public void HubButtonLoadsItsExampleWithTheBackButtonAndTheBackKeyReturns()
		{
			Play play = Play.Run("allexamples", "wait 1\ntap ExampleButton\nwait 1\nkey escape\nwait 1\nquit");

			float example = play.When("scene example");
			Assert.InRange(example, 1f, 1.1f);
			// The back button scene loads within 0.05 s of the example.
			Assert.InRange(play.When("scene backbutton") - example, 0f, 0.05f);
			float back = play.When("scene allexamples", example);
			// Escape comes at about 2 s; the hub loads again 0.1 to 0.2 s later.
			Assert.InRange(back, 2.1f, 2.2f);
			Assert.True(play.When("scene mainscreenoverlay", back) > 0f);
		}

		// Passed, the lock opens the parents page (the purchase layer is not offered); music and sound switched off are
		// silent and stay off at the next start; home and the back key close the page.
		[Fact]
		public void ParentsPageOpensBehindTheLockSwitchesSettingsAndCloses()
		{
			// This run only leaves saved state behind for the look run in Taps and for the run
			// after it.
			Play.Run("allexamples", "quit");
			Play play = Play.Again("allexamples", Taps(lockShown) + "show ParentsPage\nshow PurchaseLayer\nshow ExamplesMusic\n" +
				"tap MusicToggle\ntap SoundToggle\ntap PromotionToggle\nwait 1\nshow ExamplesMusic\nshow LockSound\nshow PromotionToggle/Text\ntap Home\nwait 0.1\nshow ParentsPage\nquit");

			Assert.True(play.Has("sound lock") && play.Has("Parent lock is unlocked!"));
			Assert.Contains("show ParentsPage active True", play.All("show ParentsPage")[0]);
			Assert.True(play.Has("show PurchaseLayer active False"));
			Assert.Contains("audio examples playing volume 1", play.All("show ExamplesMusic")[0]);
			Assert.Contains("audio examples playing volume 0", play.All("show ExamplesMusic")[1]);
			Assert.True(play.Has("audio lock volume 0"));
			Assert.True(play.Has("tracking ParentsPromoToggle On=False"));
			Assert.True(play.Has("show PromotionToggle/Text active True position (2000.0, 1.0, 7.5) rotation (0.0, 0.0, 0.0) text Off"));
			Assert.True(play.Has("tracking ParentsExit"));
			Assert.Contains("show ParentsPage active False", play.All("show ParentsPage")[1]);

			// The next start keeps the music off, and the toggle reads Off from the start.
			Play again = Play.Again("allexamples", Taps(lockShown) + "show ExamplesMusic\nshow MusicToggle/Text\nkey escape\nshow ParentsPage\nquit");
			Assert.True(again.Has("audio examples playing volume 0"));
			Assert.True(again.Has("MusicToggle/Text active True position (1995.5, -1.0, 7.5) rotation (0.0, 0.0, 0.0) text Off"));
			Assert.True(again.Has("show ParentsPage active False"));
		}

		// The lock closes and the page stays shut: one tap too many, too long between taps, the cross.
		[Fact]
		public void ParentLockClosesOnTooManyTapsTooSlowTapsOrTheCross()
		{
			Play.Run("allexamples", "quit");
			// One tap past the number asked; one tap and then 3 s of nothing; the cross.
			foreach (string script in new[] { Taps(lockShown, 1), lockShown + "tap TapArea\nwait 3\n", lockShown + "tap CloseButton\nwait 3\n" })
			{
				Play play = Play.Again("allexamples", script + "show ParentLock\nshow ParentsPage\nquit");

				Assert.True(play.Has("show ParentsPage active False"));
				// A scale of zero is the closed lock.
				Assert.True(play.Has("scale (0.0, 0.0, 0.0)"));
				Assert.False(play.Has("Parent lock is unlocked!"));
			}
		}

		// Like: the Facebook app's address finds no app on the device, so the web page opens; newsletter: the subscribe
		// address; info pops up with the version texts and its close button hides it.
		[Fact]
		public void LikeNewsletterAndInfoButtons()
		{
			// Both addresses are saved before the next run reads them.
			Play.Run("allexamples", "quit").Saved("facebooklike", "http://facebook.example/toto").Saved("facebooklikeapp", "fb://page/toto");
			Play play = Play.Again("allexamples", Taps(lockShown) + "tap Like\ntap Newsletter\ntap Info\nwait 0.5\nshow InfoPanel\nshow InfoDetails\nshow InfoVersion\n" +
				"tap InfoClose\nwait 0.5\nshow InfoPanel\nquit");

			Assert.True(play.Has("url http://facebook.example/toto"));
			Assert.False(play.Has("url fb://"));
			Assert.True(play.Has("url http://newsletter.lorlemex.example/subscribe"));
			List<string> panel = play.All("show InfoPanel");
			// Open, the panel has no scale in its line; closed, it is scaled to (0, 0, 1).
			Assert.DoesNotContain("scale", panel[0]);
			Assert.True(play.Has("text Android-4-1.0-1-1.3.2"));
			Assert.True(play.Has("show InfoVersion active True position (2000.3, -0.3, 5.9) rotation (0.0, 0.0, 0.0) text 0"));
			Assert.Contains("scale (0.0, 0.0, 1.0)", panel[1]);
		}

		// The play time counts on across pauses; at the next start after 600 s the pop-up appears; rate opens the review
		// page and marks this version rated: no pop-up at the start after.
		[Fact]
		public void RateMePopUpAfterTenMinutesOfPlayRateOpensTheReviewPage()
		{
			// Pauses at 5 s, 8 s and 600 s: the time saved is 5, then 8, then 5 + 3 + 592 = 600.
			Play first = Play.Run("allexamples", "wait 5\npause\nwait 3\npause\nwait 592\npause\nquit");
			Play rate = Play.Again("allexamples", "wait 1\ntap Rate\nwait 1\nquit");
			Play after = Play.Again("allexamples", "wait 1\nshow RatePanel\nquit");

			Assert.True(first.Has("Saving current play time: 5"));
			Assert.True(first.Has("Saving current play time: 8"));
			Assert.True(first.Has("Saving current play time: 600"));
			Assert.True(rate.Has("url http://review.lorlemex.example/toto"));
			// A scale of (0, 0, 1) is the hidden pop-up.
			Assert.True(after.Has("show RatePanel active True position (2000.3, 0.2, 6.0) rotation (0.0, 0.0, 0.0) scale (0.0, 0.0, 1.0)"));
		}

		// Later closes the pop-up and the play time starts again from zero; before 600 s no pop-up appears.
		[Fact]
		public void RateMeLaterClosesAndCountsAgain()
		{
			// A saved time of 650.5 is past 600, so the pop-up is there at the start.
			Play.Run("allexamples", "quit").Saved("ratemelastplaytime", "650.5");
			Play later = Play.Again("allexamples", "wait 1\ntap Later\nwait 1\nshow RatePanel\npause\nquit");
			Play again = Play.Again("allexamples", "wait 1\nshow RatePanel\nquit");

			Assert.Contains("scale (0.0, 0.0, 1.0)", later.All("show RatePanel")[0]);
			// Later at 1 s and the pause at 2 s: 1 s is counted from zero.
			Assert.True(later.Has("Saving current play time: 1"));
			Assert.False(later.Has("url"));
			// Only 1 s has been counted, so the pop-up stays hidden.
			Assert.Contains("scale (0.0, 0.0, 1.0)", again.All("show RatePanel")[0]);
		}

		// The promotion server stand-in (stubs/PromoServer) answering from a data folder, named by PROMO_SERVER while a test runs.
		private sealed class Promotion : IDisposable
		{
			public readonly PromotionTests.Server server;

			public Promotion(string folder)
			{
				server = new PromotionTests.Server(folder);
				// The variable is set before the run starts, so the game sees the server.
				Environment.SetEnvironmentVariable("PROMO_SERVER", server.address);
			}

			public void Dispose()
			{
				// Cleared first, so later tests run with no server, as
				// PromoPageOpensEmptyWithoutAServerAndCloses expects.
				Environment.SetEnvironmentVariable("PROMO_SERVER", null);
				server.Dispose();
			}
		}

		// The promo page (filled from the downloaded promotion) moves in; a title opens its address only behind the lock;
		// close moves the page out.
		[Fact]
		public void PromoPageListsTheTitlesOpensThemBehindTheLockAndCloses()
		{
			using (Promotion promotion = new Promotion(Path.Combine(AppContext.BaseDirectory, "data")))
			{
				Play.Run("allexamples", "quit");
				// Taps wraps the promo steps, so the lock is shown after the small title is
				// tapped, and the close comes after the taps.
				Play play = Play.Again("allexamples", Taps("wait 1\nshow PromoCamera\ntap MoreAppsTile\nwait 2\nshow PromoCamera\nshow PromoHeadline\nshow BigTitle(Clone)/BigTitleName\n" +
					"show SmallTitle(Clone)/SmallTitleName\ntap SmallTitle(Clone)\nwait 0.5\n") + "tap PromoClose\nwait 1\nshow PromoCamera\nquit");

				List<string> camera = play.All("show PromoCamera");
				// y 20 is the page moved out, y 0 the page shown; camera[2], after the close, is
				// out again.
				Assert.Contains("position (3000.0, 20.0, 0.0)", camera[0]);
				Assert.Contains("position (3000.0, 0.0, 0.0)", camera[1]);
				Assert.True(play.Has("show PromoHeadline active True position (3000.0, 4.3, 10.0) rotation (0.0, 0.0, 0.0) text More games with Toto"));
				Assert.True(play.Has("BigTitleName active True position (2995.5, 0.0, 9.9) rotation (0.0, 0.0, 0.0) text Toto's Friends"));
				Assert.True(play.Has("SmallTitleName active True position (2998.0, 2.1, 9.9) rotation (0.0, 0.0, 0.0) text Panda Bakery"));
				Assert.Contains("GET /images/game9.png 200", promotion.server.Requests());
				float tried = play.When("tracking CrossPromoClickSmallIcon GameID=41");
				float opened = play.When("url market://details?id=com.example.game1");
				// The address opens more than 1.5 s after the title is tapped, once the lock has
				// been passed.
				Assert.True(tried > 0f && opened - tried > 1.5f);
				Assert.True(play.When("Parent lock is unlocked!") <= opened);
				Assert.Contains("position (3000.0, 20.0, 0.0)", camera[2]);
			}
		}

		// Without promotion data the page opens empty and the cross moves it out.
		[Fact]
		public void PromoPageOpensEmptyWithoutAServerAndCloses()
		{
			Play play = Play.Run("allexamples", "wait 1\ntap MoreAppsTile\nwait 1.5\nshow PromoCamera\ntap PromoClose\nwait 1.5\nshow PromoCamera\nquit");

			List<string> camera = play.All("show PromoCamera");
			Assert.Contains("position (3000.0, 0.0, 0.0)", camera[0]);
			Assert.Contains("position (3000.0, 20.0, 0.0)", camera[1]);
			Assert.False(play.Has(" error "));
		}

		// With a trailer in the promotion the page shows the trailer instead of the big title.
		[Fact]
		public void PromoPageShowsTheTrailerInsteadOfTheBigTitle()
		{
			// A folder of its own: promotion.xml copied with a trailer put ahead of bigpromotion;
			// only game1.png is copied.
			string folder = Play.data + "-promotion";
			string data = Path.Combine(AppContext.BaseDirectory, "data");
			Directory.CreateDirectory(Path.Combine(folder, "images"));
			File.Copy(Path.Combine(data, "images", "game1.png"), Path.Combine(folder, "images", "game1.png"), true);
			File.WriteAllText(Path.Combine(folder, "promotion.xml"), File.ReadAllText(Path.Combine(data, "promotion.xml")).Replace("<bigpromotion>",
				"<trailer><imageurl>http://trailer.example/toto</imageurl><bigimage>http://gt.promoserver.example:8080/images/game1.png</bigimage></trailer><bigpromotion>"));
			using (new Promotion(folder))
			{
				Play play = Play.Run("allexamples", "wait 1\ntap MoreAppsTile\nwait 2\nshow Trailer(Clone)\nshow BigTitle(Clone)\nquit");

				Assert.True(play.Has("show Trailer(Clone) active True position (2995.5, 1.0, 10.0)"));
				// With the trailer, no big title is created.
				Assert.True(play.Has("error no object BigTitle(Clone)"));
			}
		}
	}
}
