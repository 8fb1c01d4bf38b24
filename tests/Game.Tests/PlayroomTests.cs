/*
 * Scripts play-room runs and checks their timed output: the bridge entry, the pet's wandering,
 * throws at the hoop, at the squirrel, into free space or off the floor, the swing, the wind-up
 * mouse, the dock button, and a tired mood. Most tests start with the nine-second wait, so input
 * arrives once the ball game is running. Results are read as Play.When timestamps and as the
 * positions in show lines.
 */
using Xunit;

namespace Game.Tests
{
	// The play room: the pet crosses the bridge (1-4 s), then the ball game (the default activity) runs.
	// Ball1 rests at (1, 0.2, 1); seen at (637, 305). Dragged balls move over a plane 1 unit above the floor.
	public class PlayroomTests
	{
		/// <summary>
		/// Nine seconds places the first command after the bridge crossing and after the ball game
		/// starts at about 4 s.
		/// </summary>
		private const string inRoom = "wait 9\n";
		/// <summary>
		/// BallThrownAtTheHoopScores shows that this screen point sends the ball through the hoop.
		/// </summary>
		private const string toHoop = "drag Ball1 560 420 0.3\n";
		/// <summary>
		/// Hunger 6 and hygiene 7 match the starting values given in MoodTests, so only the
		/// happiness of 3 differs from a normal run.
		/// </summary>
		private const string tired = "Happiness|3,Hunger|6,Hygiene|7,";
		/// <summary>
		/// A point near the top of the screen; BallLostOffTheFloorIsBroughtBackByTheSquirrel shows
		/// the ball then ends below the floor at y -3.4.
		/// </summary>
		private const string offTheEdge = "drag Ball1 512 40 0.3\n";
		// the mouse dragged out of the dock, then its key (at (0, 1, -1.5) once the mouse reached the winding point) dragged round clockwise
		private const string windMouse = "drag MouseItem 512 300 0.5\nwait 1.5\npress 566 288\nmove 552 274 0.1\nmove 512 268 0.1\nmove 472 274 0.1\n" +
			"move 458 288 0.1\nmove 475 301 0.1\nmove 512 306 0.1\nmove 549 301 0.1\nmove 566 288 0.1\nrelease\n";

		// A run whose saved mood is the PlayerPrefs string "petmoodstate".
		private static Play WithMood(string mood, string script)
		{
			// The first run only creates the prefs file; the appended mood line is what the second
			// run reads, since Again keeps the folder.
			Play.Run("Playroom", "quit").Saved("petmoodstate", mood);
			return Play.Again("Playroom", script);
		}

		[Fact]
		public void PetCrossesTheBridgeThenTheMapAndDockComeIn()
		{
			Play play = Play.Run("Playroom", "wait 0.5\nshow Pet\nwait 4\nshow Pet\nshow MapScroll\nshow DockPanel\nquit");

			Assert.Contains("position (-7.5, 0.0, 2.0)", play.All("show Pet")[0]);
			Assert.InRange(play.When("anim BridgeModel BridgeShakes"), 1f, 1.1f);
			// The bridge shakes on the same frame that the pet starts running, about 1 s in.
			Assert.Equal(play.When("anim BridgeModel BridgeShakes"), play.When("anim Pet BlendRun"));
			Assert.InRange(play.When("anim MapScroll Shake"), 3.9f, 4.1f);
			Assert.Contains("position (-1.9, 0.0, 1.5)", play.All("show Pet")[1]);
			Assert.True(play.Has("show MapScroll active True position (1000.0, 8.0, 10.0)"));
			Assert.True(play.Has("show DockPanel active True position (1000.0, -4.0, 12.0)"));
		}

		[Fact]
		public void PetWandersAndReactsToATap()
		{
			Play play = Play.Run("Playroom", "wait 9\ntap Pet\nwait 6\nquit");

			Assert.InRange(play.When("anim Pet BlendWalk"), 3.9f, 4.1f);
			float idle = play.When("anim Pet Idle", 4f);
			Assert.InRange(idle, 4.5f, 9f);
			float tap = play.When("anim Pet Tap");
			Assert.InRange(tap, 9f, 9.2f);
			Assert.True(play.When("anim Pet Idle", tap) > 0f);
			// Either of the two idle variants may follow the tap.
			Assert.True(play.When("anim Pet IdleLookAround", tap) > 0f || play.When("anim Pet IdleScratch", tap) > 0f);
		}

		// The ball game's pet wanders at the game's walking speed: 2.5 units at 0.6 a second, then it stands.
		[Fact]
		public void PetWandersAtTheBallGamesWalkingSpeed()
		{
			Play play = Play.Run("Playroom", "wait 10\nquit");

			float walk = play.When("anim Pet BlendWalk");
			// 2.5 units at 0.6 a second is about 4.17 s of walking, and the accepted window of
			// 4.5–5 s lies past that pure walking time.
			Assert.InRange(play.When("anim Pet Idle", walk), walk + 4.5f, walk + 5f);
		}

		[Fact]
		public void BallThrownAtTheHoopScores()
		{
			Play play = Play.Run("Playroom", inRoom + toHoop + "wait 4\nquit");

			// The pick sound comes within 0.1 s of the press at 9 s.
			Assert.InRange(play.When("sound pickball"), 9f, 9.1f);
			Assert.True(play.When("anim Pet ExcitedLookAtBall") > 9f);
			Assert.True(play.When("sound throwball1") > 9f);
			float score = play.When("sound ballpassbasket");
			Assert.InRange(score, 10f, 11.5f);
			Assert.Equal(score, play.When("anim Pet ScoreHappy"));
			Assert.Equal(score, play.When("sound cheer"));
			Assert.True(play.Has("anim Hoop bBHoop"));
			// The pet walks again about 2 s after the score.
			Assert.InRange(play.When("anim Pet BlendWalk", score), score + 1.9f, score + 2.1f);
		}

		[Fact]
		public void BallThrownAtTheSquirrelMakesItDodge()
		{
			// x 680 lies to the right of the hoop's 560, toward the squirrel.
			Play play = Play.Run("Playroom", inRoom + "drag Ball1 680 420 0.3\nwait 5\nquit");

			float dodge = play.When("anim Squirrel Dodge");
			Assert.InRange(dodge, 9.5f, 11f);
			Assert.True(play.When("sound squirrelangry", dodge) > 0f);
			float jump = play.When("anim Squirrel JumpBack");
			// JumpBack follows the dodge by 1.7–1.9 s, and the squirrel is idle again about 1 s
			// after taking out its nut.
			Assert.InRange(jump, dodge + 1.7f, dodge + 1.9f);
			float nut = play.When("anim Squirrel TakeOutNut", jump);
			Assert.InRange(play.When("anim Squirrel Idle", nut), nut + 0.9f, nut + 1.1f);
			Assert.False(play.Has("ballpassbasket"));
		}

		[Fact]
		public void FreeThrowIsChasedAndPushed()
		{
			Play play = Play.Run("Playroom", inRoom + "drag Ball1 620 400 0.3\nwait 3\nshow Ball1\nwait 1.5\nshow Ball1\nquit");

			Assert.InRange(play.When("anim Pet BlendRun", 9f), 9.3f, 9.5f);
			float push = play.When("anim Pet PushBall");
			// The push at 12.4–12.8 s falls between the snapshots at about 12.3 s and 13.8 s,
			// which show the ball moved from z 0.8 to z -0.6.
			Assert.InRange(push, 12.4f, 12.8f);
			Assert.Equal(push, play.When("sound pushball"));
			Assert.Contains("position (0.8, 0.2, 0.8)", play.All("show Ball1")[0]);
			Assert.Contains("position (0.7, 0.2, -0.6)", play.All("show Ball1")[1]);
			Assert.True(play.When("anim Pet BlendWalk", push) > 0f);
			Assert.False(play.Has("ballpassbasket") || play.Has("Squirrel Dodge"));
		}

		[Fact]
		public void BallLostOffTheFloorIsBroughtBackByTheSquirrel()
		{
			Play play = Play.Run("Playroom", inRoom + offTheEdge + "wait 1\nshow Ball1\nwait 7\nshow Ball1\nquit");

			Assert.Contains("position (0.0, -3.4, -3.9)", play.All("show Ball1")[0]);
			float take = play.When("anim Squirrel ThrowBallBack");
			Assert.InRange(take, 10.5f, 12f);
			Assert.True(play.When("sound throwball1", take) > 0f);
			Assert.True(play.When("anim Squirrel TakeOutNut", take) > 0f);
			// y 0.2 is Ball1's resting height, so the ball is back on the floor.
			Assert.Contains(" 0.2, ", play.All("show Ball1")[1]);
		}

		[Fact]
		public void SquirrelAndLeavesReactToTaps()
		{
			Play play = Play.Run("Playroom", "wait 2\ntap SquirrelBody\nwait 1.5\ntap LeafLeft\nwait 0.5\ntap LeafRight\nwait 0.5\nquit");

			float squirrel = play.When("anim Squirrel BeingTapped");
			Assert.InRange(squirrel, 2f, 2.1f);
			Assert.True(play.When("sound squirrelhello", squirrel) > 0f);
			// The leaf animation starts 0.1–0.2 s after the tap at about 3.5 s, and each of the
			// two leaf taps gives one taptree sound.
			Assert.InRange(play.When("anim Leaves LeafTap"), 3.6f, 3.7f);
			Assert.Equal(2, play.All("sound taptree").Count);
		}

		[Fact]
		public void SwingIsPushedHigherAndTheDockButtonStopsIt()
		{
			// Three horizontal swipes across the screen in alternating directions, each taking 0.2
			// s, with pauses between them.
			const string swipes = "drag 100 400 900 400 0.2\nwait 2\ndrag 900 400 100 400 0.2\nwait 2\ndrag 100 400 900 400 0.2\nwait 3\n";
			Play play = Play.Run("Playroom", inRoom + "tap SwingSeat\nwait 5\nshow Pet\nwait 1\n" + swipes + "tap DockButton\nwait 4.65\nshow Pet\nwait 2\nshow MainCamera\nquit");

			Assert.InRange(play.When("anim Pet Run"), 9f, 9.2f);
			float jumpOn = play.When("anim Pet SwingJumpOn");
			Assert.True(jumpOn > 12f && play.When("sound climbswing") == jumpOn);
			Assert.Contains("position (3.2, 0.5, 2.8)", play.All("show Pet")[0]);
			float swing = play.When("anim SwingModel Swing", 9f);
			// The swing starts just after the first swipe, which begins at about 15 s.
			Assert.InRange(swing, 15.1f, 15.2f);
			Assert.InRange(play.When("sound swing", swing), swing + 0.9f, swing + 1.1f);
			float scream = play.When("sound swingscream");
			Assert.True(scream > swing + 4f && play.When("anim Pet SwingScreaming") == scream);
			float end = play.When("anim SwingModel SwingEnd");
			Assert.True(end > 23f);
			float jumpOff = play.When("anim Pet SwingJumpOff");
			// The pet jumps off about 1 s after the swing ends.
			Assert.InRange(jumpOff, end + 0.9f, end + 1.1f);
			Assert.Equal(jumpOff, play.When("sound getoffswing"));
			Assert.Contains("position (2.9, 0.0, 1.2)", play.All("show Pet")[1]);
			Assert.True(play.When("anim Pet BlendWalk", jumpOff) > 0f);
			// The camera returns to (0, 3, -7), the same view that
			// DockButtonBeforeThePetGetsOnCancelsTheSwing expects.
			Assert.True(play.Has("show MainCamera active True position (0.0, 3.0, -7.0)"));
		}

		[Fact]
		public void WoundUpMouseRunsIsPouncedOnAndReturnsToTheDock()
		{
			Play play = Play.Run("Playroom", inRoom + windMouse + "wait 4\nshow MouseItem\nshow Pet\nwait 8\nshow MouseItem\nshow Pet\nquit");

			Assert.True(play.When("sound mouseclock") > 10f);
			float run = play.When("anim MouseModel mouseUnwind");
			// The press comes at about 11 s and eight 0.1 s moves follow it, so the unwinding
			// starts after the winding, on the same frame as the run sound.
			Assert.True(run > 11f && play.When("sound mouserun") == run);
			Assert.True(play.When("anim Pet BlendRun", run - 0.1f) > 0f);
			// The pattern only requires a y of 0.0, which puts the mouse on the floor, whatever
			// its x.
			Assert.Matches(@"position \([-0-9.]+, 0\.0, ", play.All("show MouseItem")[0]);
			float pounce = play.When("anim Pet PounceMouse");
			Assert.InRange(pounce, run + 5f, run + 6f);
			Assert.Equal(pounce, play.When("sound pouncemouse"));
			// (995.5, -4.0, 11.5) lies next to the dock panel at (1000, -4, 12), so the mouse is
			// back in the dock.
			Assert.Contains("position (995.5, -4.0, 11.5)", play.All("show MouseItem")[1]);
			Assert.Contains("layer Happiness_Normal", play.All("show Pet")[0]);
			// The pounce turns the pet's happiness layer from Normal to Energetic.
			Assert.Contains("layer Happiness_Energetic", play.All("show Pet")[1]);
		}

		// A tired pet neither celebrates a basket nor chases the ball.
		[Fact]
		public void TiredPetDoesNotCheerNorChase()
		{
			Play play = WithMood(tired, inRoom + toHoop + "wait 4\nquit");

			Assert.True(play.Has("anim Pet ExcitedLookAtBall") && play.Has("anim Hoop bBHoop"));
			// The hoop still animates, but the score sound, the cheer and ScoreHappy are all
			// absent.
			Assert.False(play.Has("ballpassbasket") || play.Has("ScoreHappy") || play.Has("cheer"));
			Assert.True(play.When("anim Pet BlendWalk", 9.3f) > 0f);
			// No run after 9 s means the pet never chased the ball.
			Assert.False(play.When("anim Pet BlendRun", 9f) > 0f);
		}

		// A tired pet refuses the mouse: it flies back to the dock and the pet shakes its head.
		[Fact]
		public void TiredPetRefusesTheMouse()
		{
			Play play = WithMood(tired, inRoom + "drag MouseItem 512 300 0.5\nwait 1\nshow MouseItem\nquit");

			float shake = play.When("anim Pet ShakeHead");
			Assert.InRange(shake, 9.5f, 9.7f);
			Assert.Equal(shake, play.When("sound shakehead"));
			// The refused mouse returns to the same dock position as the wound-up mouse.
			Assert.Contains("position (995.5, -4.0, 11.5)", play.All("show MouseItem")[0]);
			Assert.False(play.Has("mouseclock") || play.Has("mouseUnwind"));
		}

		// The dock button before the mouse runs sends it back to the dock; the ball game goes on.
		[Fact]
		public void DockButtonDuringWindingSendsTheMouseBack()
		{
			Play play = Play.Run("Playroom", inRoom + "drag MouseItem 512 300 0.5\nwait 1.5\ntap DockButton\nwait 1\nshow MouseItem\nwait 2\nquit");

			Assert.Contains("position (995.5, -4.0, 11.5)", play.All("show MouseItem")[0]);
			// The dock tap comes at about 11 s, after the 0.5 s drag and the 1.5 s wait, and the
			// pet walks again 0.1–0.3 s later.
			Assert.InRange(play.When("anim Pet BlendWalk", 11f), 11.1f, 11.3f);
			Assert.False(play.Has("mouseUnwind") || play.Has("PounceMouse"));
		}

		// The dock button while the pet runs to the swing cancels it before the pet gets on.
		[Fact]
		public void DockButtonBeforeThePetGetsOnCancelsTheSwing()
		{
			Play play = Play.Run("Playroom", inRoom + "tap SwingSeat\nwait 1\ntap DockButton\nwait 5\nshow MainCamera\nquit");

			// The dock tap at about 10 s turns the pet back to walking within 0.3 s.
			Assert.InRange(play.When("anim Pet BlendWalk", 10f), 10.1f, 10.3f);
			Assert.False(play.Has("SwingJumpOn") || play.When("anim SwingModel Swing", 1f) > 0f);
			Assert.True(play.Has("show MainCamera active True position (0.0, 3.0, -7.0)"));
		}

		[Fact]
		public void MapLoadsThePlayroomAndThePetComesOverTheBridge()
		{
			Play play = Play.Returning("Mainroom", "wait 5\ntap MapToggle\nwait 1\ntap MapPlayroom\nwait 2\nquit");

			float load = play.When("scene Playroom");
			Assert.InRange(load, 6.6f, 6.8f);
			// The bridge shakes 0.4–0.6 s after this load, compared with about 1 s into a run that
			// starts directly in the play room.
			Assert.InRange(play.When("anim BridgeModel BridgeShakes"), load + 0.4f, load + 0.6f);
		}
	}
}
