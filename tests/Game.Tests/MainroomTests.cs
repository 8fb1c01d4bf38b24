/*
 * Runs the main room with a returning or first-run player and checks its start-up, default
 * activity and idle behaviour from the recorded log. WithMood chains a quit-only run with saved
 * mood, health and a returning flag, so that Play.Again starts the script with them. Times are
 * checked against the script's own waits, and position and rotation strings are compared exactly
 * as they appear in the log.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class MainroomTests
	{
		/// <summary>
		/// Four taps on the egg, 0.6 s apart, starting at 5 s, so the last tap is at 6.8 s.
		/// </summary>
		private const string eggTaps = "wait 5\ntap Egg\nwait 0.6\ntap Egg\nwait 0.6\ntap Egg\nwait 0.6\ntap Egg\n";

		// A returning player whose saved mood is the PlayerPrefs string "petmoodstate" (and health "pethealthstate").
		private static Play WithMood(string mood, string health, string script)
		{
			// Setting isfirstrun to "0" gives a returning player.
			Play.Run("Mainroom", "quit").Saved("isfirstrun", "0").Saved("petmoodstate", mood).Saved("pethealthstate", health);
			return Play.Again("Mainroom", script);
		}

		[Fact]
		public void ReturningPetSlidesInLandsAndTheMapAndDockComeIn()
		{
			// MapScroll and DockPanel are shown at 1 s and 4.5 s, and the pet at 1.4 s and 3.5 s.
			Play play = Play.Returning("Mainroom", "wait 1\nshow MapScroll\nshow DockPanel\nwait 0.4\nshow Pet\nwait 2.1\nshow Pet\nwait 1\nshow MapScroll\nshow DockPanel\nquit");

			Assert.True(play.Has("sound petslidein"));
			Assert.InRange(play.When("anim Pet SlideIdle"), 1f, 1.2f);
			Assert.True(play.Has("show Pet active True position (-5.5, 0.3, 0.9) anim SlideIdle"));
			Assert.InRange(play.When("anim Pet RotateToLand"), 1.9f, 2.1f);
			Assert.True(play.Has("show Pet active True position (0.0, 0.0, 0.0) anim RotateToLand"));
			Assert.InRange(play.When("anim Pet BlendWalk"), 3.5f, 3.7f);
			// When on a full show line gives the time that state was logged. The map and dock
			// start off their final y at 1 s and reach it after 4 s.
			Assert.InRange(play.When("show MapScroll active True position (1000.0, 12.0, 10.0)"), 1f, 1.1f);
			Assert.True(play.When("show MapScroll active True position (1000.0, 8.0, 10.0)") > 4f);
			Assert.InRange(play.When("show DockPanel active True position (1000.0, -7.0, 12.0)"), 1f, 1.1f);
			Assert.True(play.When("show DockPanel active True position (1000.0, -4.0, 12.0)") > 4f);
		}

		[Fact]
		public void FirstRunEggSceneEndsInTheDefaultActivity()
		{
			// After the last egg tap at 6.8 s, the dock panel is shown at 9.3 s.
			Play play = Play.Run("Mainroom", eggTaps + "wait 2.5\nshow DockPanel\nquit");

			Assert.True(play.When("anim Pet BreakEggOut") > 0f);
			Assert.InRange(play.When("anim Pet BlendWalk"), 8.9f, 9.2f);
			Assert.InRange(play.When("anim MapScroll Shake"), 8.9f, 9.2f);
			Assert.True(play.Has("show DockPanel active True position (1000.0, -4.0, 12.0)"));
			// A first run hatches the pet from the egg instead of sliding it in.
			Assert.False(play.Has("anim Pet SlideIdle"));
		}

		[Fact]
		public void DefaultActivityWalksToTapsReactsToThePetFollowsTheFingerAndIdles()
		{
			// The ground is tapped at 4 s and the pet at about 6.5 s. The finger is pressed at the
			// left edge, moved to the right, then onto the pet, and the head and eye are shown
			// after each step.
			Play play = Play.Returning("Mainroom", "wait 4\ntap 250 250\nwait 2.5\nshow Pet\ntap Pet\nwait 1.5\nshow Head\nshow EyeL\n" +
				"press 0 300\nwait 1\nshow Head\nshow EyeL\nmove 1000 300 0.2\nwait 0.8\nshow Head\nshow EyeL\nmove Pet 0.2\nrelease\nwait 3\nquit");

			Assert.InRange(play.When("sound tapground"), 4f, 4.2f);
			Assert.True(play.Has("show Pet active True position (-1.9, 0.0, 0.3) anim Idle"));
			Assert.InRange(play.When("anim Pet Tap", 6.6f), 6.6f, 6.8f);
			List<string> head = play.All("show Head");
			List<string> eye = play.All("show EyeL");
			// Head rotations change from straight ahead to each side as the finger moves from left
			// to right.
			Assert.Contains("rotation (0.0, 180.0, 0.0)", head[0]);
			Assert.Contains("rotation (2.6, 208.8, 0.7)", head[1]);
			Assert.Contains("rotation (1.1, 152.8, 359.7)", head[2]);
			Assert.Contains("rotation (4.4, 238.6, 2.5)", eye[1]);
			Assert.Contains("rotation (1.7, 123.1, 358.8)", eye[2]);
			// A normal mood gives one of the two calm idles; the energetic idles and the lick are
			// excluded.
			Assert.True(play.Has("anim Pet IdleLookAround") && play.Has("sound idlelookaround") || play.Has("anim Pet IdleScratch") && play.Has("sound idlescratch"));
			Assert.False(play.Has("anim Pet IdleJump") || play.Has("anim Pet IdleSpin") || play.Has("RunAndLick"));
		}

		[Fact]
		public void EnergeticPetRunsToLickTheScreenAfterItsHappyTime()
		{
			// Happiness 9.5 makes the pet energetic. The camera is shown at 37 s, during the lick,
			// and at 45 s, after it.
			Play play = WithMood("Happiness|9.5,Hunger|6,Hygiene|7,", "Healthy", "wait 37\nshow MainCamera\nwait 8\nshow MainCamera\nquit");

			Assert.True(play.Has("anim Pet IdleJump") || play.Has("anim Pet IdleSpin"));
			float lick = play.When("anim Pet RunAndLick");
			Assert.InRange(lick, 33.6f, 37f);
			Assert.Equal(3, play.All("sound lick").Count);
			// The camera moves in close for the lick and returns to (0.0, 3.0, -7.0) afterwards.
			Assert.True(play.Has("show MainCamera active True position (0.0, 1.2, -4.5)"));
			Assert.True(play.When("anim Pet Idle", lick) > 0f);
			Assert.True(play.Has("show MainCamera active True position (0.0, 3.0, -7.0)"));
		}

		[Fact]
		public void SickPetSneezesAndDoesNotLickThoughEnergetic()
		{
			// The same high happiness but with Sick health.
			Play play = WithMood("Happiness|9.5,Hunger|6,Hygiene|7,", "Sick", "wait 40\nquit");

			Assert.True(play.Has("anim Pet IdleSneeze"));
			Assert.False(play.Has("anim Pet IdleJump") || play.Has("RunAndLick") || play.Has("sound lick"));
		}

		[Fact]
		public void TapsOnTheDockOrTheSnailDoNotMoveThePet()
		{
			Play play = Play.Returning("Mainroom", "wait 8.5\nshow Pet\ntap DockButton\nwait 0.5\ntap Snail/SnailBody\nwait 0.5\nshow Pet\nquit");

			List<string> pet = play.All("show Pet");
			// Substring from the first space drops the object name, so the whole state must match
			// before and after the two taps.
			Assert.Equal(pet[0].Substring(pet[0].IndexOf(' ')), pet[1].Substring(pet[1].IndexOf(' ')));
			Assert.True(play.Has("sound snail"));
			Assert.False(play.Has("tapground"));
		}
	}
}
