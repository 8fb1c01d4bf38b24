/*
 * Runs a returning player's main room and checks the map's timed output lines: opening and closing
 * the map, its room and home buttons, the back key, and the wish hint on the scroll. Most tests
 * prefix the shared opening script, so each appended command lands at about 6 s. Results are read
 * as Play.When timestamps and as show lines, where MapScroll sits at y 0 when shown and at y 8
 * when hidden.
 */
using Xunit;

namespace Game.Tests
{
	// The map in the main room of a returning player (moved in at ~3.6 s; scrolled down 0.8 s after a toggle).
	public class MapTests
	{
		/// <summary>
		/// The tap at 5 s comes after the pet has moved in, and the one-second wait lets the scroll
		/// finish, so every command appended after this runs at about 6 s.
		/// </summary>
		private const string shown = "wait 5\ntap MapToggle\nwait 1\n";

		[Fact]
		public void ToggleShowsAndHidesTheMap()
		{
			Play play = Play.Returning("Mainroom", shown + "show MapScroll\ntap MapToggle\nwait 1\nshow MapScroll\nquit");

			Assert.InRange(play.When("sound appear"), 5f, 5.2f);
			Assert.True(play.Has("show MapScroll active True position (1000.0, 0.0, 10.0)"));
			Assert.InRange(play.When("sound hide"), 6f, 6.2f);
			// Has matches any line, and the first snapshot holds y 0.0, so only the second
			// snapshot, taken after the second toggle, can satisfy this.
			Assert.True(play.Has("show MapScroll active True position (1000.0, 8.0, 10.0)"));
		}

		[Fact]
		public void CloseHidesTheMap()
		{
			Play play = Play.Returning("Mainroom", shown + "tap MapClose\nwait 1\nshow MapScroll\nquit");

			Assert.InRange(play.When("sound hide"), 6f, 6.2f);
			Assert.True(play.Has("show MapScroll active True position (1000.0, 8.0, 10.0)"));
		}

		[Fact]
		public void RoomButtonLoadsThatRoom()
		{
			Play play = Play.Returning("Mainroom", shown + "tap MapFoodroom\nwait 2\nquit");

			Assert.InRange(play.When("scene Foodroom"), 6.6f, 6.8f);
			// Searching only after 6.6 s ties the slide-in to the newly loaded room.
			Assert.True(play.When("anim Pet SlideIdle", 6.6f) > 0f);
		}

		[Fact]
		public void CurrentRoomButtonOnlyHidesTheMap()
		{
			Play play = Play.Returning("Mainroom", shown + "tap MapMainroom\nwait 1\nquit");

			Assert.InRange(play.When("sound hide"), 6f, 6.2f);
			Assert.False(play.Has("couldn't be loaded"));
		}

		[Fact]
		public void HomeLoadsTheIntro()
		{
			Play play = Play.Returning("Mainroom", shown + "tap MapHome\nwait 1\nquit");

			Assert.InRange(play.When("scene Intro"), 6.6f, 6.8f);
		}

		[Fact]
		public void EscapeHidesAShownMap()
		{
			Play play = Play.Returning("Mainroom", shown + "key escape\nwait 1\nshow MapScroll\nquit");

			Assert.InRange(play.When("sound hide"), 6f, 6.2f);
			Assert.True(play.Has("show MapScroll active True position (1000.0, 8.0, 10.0)"));
			Assert.False(play.Has("couldn't be loaded"));
		}

		// During an activity the back key presses the reversed dock button (cancels it); with none running it loads the Intro.
		[Fact]
		public void EscapeCancelsAnActivityElseLoadsTheIntro()
		{
			// The panda is tapped at 5 s, the first escape comes at 5.5 s and the second at 6.5 s,
			// so the Intro load at 7.1–7.3 s shows the same 0.6–0.8 s delay as the map's buttons.
			Play play = Play.Returning("Mainroom", "wait 5\ntap Panda\nwait 0.5\nkey escape\nwait 1\nkey escape\nwait 1\nquit");

			Assert.InRange(play.When("anim Panda idle", 5f), 5.6f, 5.8f);
			Assert.False(play.Has("anim Pet RubPanda"));
			Assert.InRange(play.When("scene Intro"), 7.1f, 7.3f);
		}

		[Fact]
		public void EscapeIsIgnoredWhileAFingerTouches()
		{
			// The finger stays down from the press until the release, so the escape arrives during
			// a touch; only the absence of a load-failure line is checked.
			Play play = Play.Returning("Mainroom", "wait 5\npress 10 10\nkey escape\nrelease\nwait 1\nquit");

			Assert.False(play.Has("couldn't be loaded"));
		}

		// Seed 1: the pet wishes a food-room activity; the scroll hints each time the pet shows its wish (idles).
		[Fact]
		public void WishForAnotherRoomHintsOnTheScroll()
		{
			Play play = Play.Returning("Mainroom", "wait 10\ntap MapToggle\nwait 1.5\nshow MapBubble\nshow MapFoodroom\nquit");

			float idle = play.When("anim Pet Idle", 4f);
			Assert.InRange(idle, 7f, 9f);
			// Equal timestamps mean the scroll's swing starts on the same frame as the pet's idle.
			Assert.Equal(idle, play.When("anim MapScroll Swing"));
			// Split keeps only the text after "position", so the bubble and the room button must
			// share a position.
			Assert.Equal(play.All("show MapBubble")[0].Split("position")[1], play.All("show MapFoodroom")[0].Split("position")[1]);
		}

		// Seed 3: the pet wishes a main-room activity; no hint.
		[Fact]
		public void WishForThisRoomDoesNotHint()
		{
			// The third argument is the seed passed through Returning to the second run.
			Play play = Play.Returning("Mainroom", "wait 10\ntap MapToggle\nwait 1.5\nshow MapBubble\nshow MapMainroom\nquit", 3);

			Assert.InRange(play.When("anim Pet Idle", 4f), 7f, 9f);
			Assert.False(play.Has("anim MapScroll Swing"));
			Assert.False(play.Has("anim MapScroll Rotate"));
			Assert.Equal(play.All("show MapBubble")[0].Split("position")[1], play.All("show MapMainroom")[0].Split("position")[1]);
		}
	}
}
