using Xunit;

namespace Game.Tests
{
	// The program's start and scene flow: the OBB check, the Intro, scene changes through PetLoader, each scene's music.
	public class StartTests
	{
		// The licence server refuses: the game data never arrives, the scene keeps its message and never goes on.
		[Fact]
		public void OBBDownloaderStaysOnItsMessage()
		{
			Play play = Play.Run("OBBDownloader", "wait 10\nshow Snippet\nquit");

			Assert.True(play.Has("show Snippet active True position (0.0, 0.0, 0.0) rotation (0.0, 0.0, 0.0) text No external storage found."));
			Assert.False(play.Has("scene Intro"));
		}

		// Logo fade, title and Toto (with the saved sick and dirty look), the panda rubs its egg, then the play button loads the main room.
		[Fact]
		public void IntroSequenceEnablesThePlayButtonThatLoadsTheMainRoom()
		{
			// The saved mood and sick state are in place before the second run, which must draw
			// Toto with them.
			Play.Run("Intro", "quit").Saved("petmoodstate", "Happiness|5,Hunger|6,Hygiene|2.5,").Saved("pethealthstate", "Sick");
			// The first tap at 7 s comes too early to count; the scene change at 9.6 to 9.8 s
			// shows that only the tap at 9 s loads the room.
			Play play = Play.Again("Intro", "wait 7\ntap PlayButton\nwait 2\nshow TotoBody\ntap PlayButton\nwait 1\nquit");

			Assert.InRange(play.When("sound logo"), 2.5f, 2.7f);
			float hello = play.When("sound hello");
			Assert.True(play.When("sound petknocksound") < play.When("sound knockscreen") && play.When("sound knockscreen") < hello);
			Assert.True(hello < play.When("sound comeout") && play.When("sound comeout") < play.When("anim Toto Excited"));
			Assert.InRange(play.When("anim Panda RubEgg"), 6.1f, 6.3f);
			Assert.Contains("_SickFactor 1 _DirtyFadeFactor 0.75", play.All("show TotoBody")[0]);
			Assert.InRange(play.When("scene Mainroom"), 9.6f, 9.8f);
		}

		// Loaded by PetLoader, the main room's come-in starts when the loading animation has gone out (0.5 s), not 1 s after the start.
		[Fact]
		public void RoomLoadedByPetLoaderComesInAfterTheLoadingAnimation()
		{
			Play play = Play.Returning("Intro", "wait 9\ntap PlayButton\nwait 2\nquit");

			float scene = play.When("scene Mainroom");
			// A 0.45 to 0.6 s window fits the 0.5 s loading animation and rules out the 1 s delay.
			Assert.InRange(play.When("anim Pet SlideIdle") - scene, 0.45f, 0.6f);
		}

		// Each scene starts its music once: the Intro at its start, the main room and the Intro again as PetLoader loads them.
		[Fact]
		public void EachSceneStartsItsMusic()
		{
			Play play = Play.Returning("Intro", "wait 9\ntap PlayButton\nwait 5\ntap MapToggle\nwait 1\ntap MapHome\nwait 2\nquit");

			Assert.InRange(play.When("music Intro"), 0f, 0.1f);
			Assert.InRange(play.When("music Mainroom") - play.When("scene Mainroom"), 0f, 0.1f);
			// This is the Intro music after returning through MapHome, not the one at the start.
			Assert.InRange(play.When("music Intro", 1f) - play.When("scene Intro", 1f), 0f, 0.1f);
			Assert.Equal(2, play.All("music Intro").Count);
			Assert.Single(play.All("music Mainroom"));
		}
	}
}
