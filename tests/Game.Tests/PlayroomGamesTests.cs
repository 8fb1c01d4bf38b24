using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	// The play room's dock games: the jump rope, the memory cups, the bubble blower. The ball game runs from ~4 s; each game
	// starts when its item is dragged out of the dock (at 9 s).
	public class PlayroomGamesTests
	{
		/// <summary>
		/// The dock items can be dragged out only after the bridge crossing and the start of the
		/// ball game.
		/// </summary>
		private const string inRoom = "wait 9\n";
		// the rope is ready (stakes up, bird on the stake, pet in place) ~6 s after it is let go; a touch on the rope area then starts the
		// spinning; the rope passes the pet's feet 0.9-1.2 s into the first spin, then 0.6-0.9 s into each 1.2 s spin
		private const string rope = "drag RopeItem 512 300 0.5\nwait 6\ntap RopeTouch\n";
		// the cups are down and shuffled ~10 s after the cup is let go
		private const string cups = "drag CupItem 512 300 0.5\nwait 10\n";
		/// <summary>
		/// The tool is pressed 11.5 s in; the first blow is heard at 11.6-11.7 s.
		/// </summary>
		private const string blower = "drag BlowerItem 512 300 0.5\nwait 2\n";

		[Fact]
		public void RopeJumpsInTimeFallsOnAMissAndStopsOnTheDockButton()
		{
			// two jumps in time, a missed turn, a new start, a jump and the dock button while the pet is in the air
			Play play = Play.Run("Playroom", inRoom + rope + "wait 1\ntap RopeTouch\nwait 1.2\ntap RopeTouch\nwait 4\ntap RopeTouch\nwait 1\ntap RopeTouch\n" +
				"wait 0.1\ntap DockButton\nwait 3\nshow StakeLeftModel\nshow MainCamera\nwait 3\nshow Bird\nquit");

			Assert.True(play.When("sound sticksappear") > 9f && play.When("sound birdfly") > 9f);
			float ready = play.When("anim Pet RopeIdle");
			Assert.InRange(play.When("anim Bird Idle", 9f), ready, 15.6f);
			float spin = play.When("anim RopeModel RopeSpinFirst");
			// The start tap is at 15.5 s (9 + 0.5 + 6).
			Assert.InRange(spin, 15.6f, 15.7f);
			// Two jumps in the first game and one after the restart.
			Assert.Equal(3, play.All("anim Pet RopeJump").Count);
			Assert.Equal(3, play.All("sound birdjump").Count);
			// the third turn is missed
			float fall = play.When("anim Pet RopeFallDown");
			// Spin + 3.5 to 3.7 is the third pass, the one with no tap.
			Assert.InRange(fall, spin + 3.5f, spin + 3.7f);
			Assert.Equal(fall, play.When("sound totofallbyrope"));
			Assert.Equal(fall, play.When("anim RopeModel RopeHit"));
			// The first get-ready after the first spin belongs to the dock button; the next line
			// checks that it comes after the restart.
			float stop = play.When("anim RopeModel RopeGetReady", spin);
			Assert.True(stop > play.When("anim RopeModel RopeSpinFirst", fall));
			Assert.Equal(stop, play.When("anim Bird Fly", fall));
			Assert.Equal(stop, play.When("anim Pet BlendWalk", fall));
			// These three shows come 3 s and 6 s after the dock button.
			Assert.Contains("scale (0.0, 0.0, 0.0)", play.All("show StakeLeftModel")[0]);
			Assert.Contains("position (0.0, 3.0, -7.0)", play.All("show MainCamera")[0]);
			Assert.Contains("position (-9.0, 6.0, 8.0)", play.All("show Bird")[0]);
			// jumps cost happiness (-0.3 each), the fall hygiene (-0.5): without them ~6.05 and ~6.8
			Dictionary<string, float> moods = MoodTests.SavedMoods();
			Assert.InRange(moods["Happiness"], 5.3f, 5.5f);
			Assert.InRange(moods["Hygiene"], 6.1f, 6.3f);
		}

		// The dock button while the pet falls: the rope and bird leave at once, the game ends when the pet is up.
		[Fact]
		public void DockButtonWhileThePetFallsEndsTheRopeOnceItIsUp()
		{
			// With no jump tap the first pass makes the pet fall; the dock button comes at 17 s,
			// during the fall.
			Play play = Play.Run("Playroom", inRoom + rope + "wait 1.5\ntap DockButton\nwait 3\nquit");

			float fall = play.When("anim Pet RopeFallDown");
			float stop = play.When("anim RopeModel RopeGetReady", 10f);
			Assert.InRange(stop, 17.2f, 17.3f);
			Assert.True(fall < stop && play.When("anim Bird Fly", 10f) == stop);
			Assert.InRange(play.When("anim Pet BlendWalk", stop), fall + 1.5f, fall + 1.9f);
			// Contains also matches RopeSpinFirst, so one line means no spin followed the first.
			Assert.Single(play.All("anim RopeModel RopeSpin"));
		}

		// The dock button after a jump ends the rope with the pet standing; in the next game a missed turn is one fall, not one for each game.
		[Fact]
		public void RopeStoppedAfterAJumpLeavesOneFallForTheNextGame()
		{
			Play play = Play.Run("Playroom", inRoom + rope + "wait 0.65\ntap RopeTouch\nwait 0.5\ntap DockButton\nwait 6\ntap DockButton\nwait 0.5\n" + rope + "wait 3\nquit");

			// The only spin start after 20 s is the second game's.
			Assert.True(play.When("anim Pet RopeFallDown") > play.When("anim RopeModel RopeSpinFirst", 20f));
			// A second fall would mean both games reacted to the one missed turn.
			Assert.Single(play.All("anim Pet RopeFallDown"));
			Assert.Single(play.All("sound totofallbyrope"));
		}

		[Fact]
		public void MemoryCupsShuffleRevealAndEndAfterFiveChoices()
		{
			// the pet hides under Cup1 and stays under it: a tap on Cup1 is right, one on Cup2 or Cup3 wrong
			string choices = "tap Cup1\nwait 15\ntap Cup1\nwait 15\ntap Cup2\nwait 15\ntap Cup3\nwait 15\ntap Cup1\nwait 8\nshow Cup1\nshow Pet\nquit";
			// The pet and the cup are shown 3 s after the drag, while the pet is under Cup1.
			Play play = Play.Run("Playroom", inRoom + "drag CupItem 512 300 0.5\nwait 3\nshow Pet\nshow Cup1\nwait 7\n" + choices);

			float into = play.When("anim Pet ShellInto");
			Assert.True(into > 9f && play.When("anim Pet Run") < into);
			Assert.Contains("position (-1.5, 0.0, 0.3)", play.All("show Pet")[0]);
			Assert.Contains("position (-1.5, 1.0, 0.6)", play.All("show Cup1")[0]);
			Assert.Equal(3, play.All("sound cupappears").Count);
			// swaps before each choice: one more after a right one, one less after a wrong one (5 to 10)
			List<int> swaps = Rounds(play);
			Assert.Equal(5, swaps.Count);
			// Choices go right, right, wrong, wrong, right; each difference follows from the
			// choice before it, and the fifth choice affects no round.
			Assert.Equal(new[] { 1, 1, -1, -1 }, swaps.Zip(swaps.Skip(1), (a, b) => b - a));
			Assert.Equal(3, play.All("anim Pet CupHappy").Count);
			Assert.Equal(2, play.All("anim Pet CupDisappointed").Count);
			Assert.Equal(2, play.All("sound cupsad").Count);
			// the third choice is wrong: that cup goes up and down, then the pet's cup goes up and the pet comes out disappointed
			float second = play.When("anim Pet CupHappy", play.When("anim Pet CupHappy"));
			float wrong = play.When("sound cupopen", second);
			float down = play.When("sound cupfall", wrong);
			float right = play.When("sound cupopen", wrong);
			float outOf = play.When("anim Pet ShellOutOf", right);
			Assert.True(wrong < down && down < right && right < outOf && outOf < play.When("anim Pet CupDisappointed", second));
			// after the fifth choice the cups go up and away with the pet's cheer, then the ball game comes back
			float last = play.When("anim Pet CupHappy", second);
			// The bound is 0.01 s earlier so a lift at the same time as the cheer is found.
			Assert.Equal(last, play.When("sound cupopen", last - 0.01f));
			Assert.InRange(play.When("anim Pet Idle", last), last + 2f, last + 2.1f);
			Assert.True(play.When("anim Pet BlendWalk", last) > last + 2f);
			// Index 1 is the show after the game; index 0 came before the choices.
			Assert.Contains("scale (0.0, 0.0, 0.0)", play.All("show Cup1")[1]);
			Assert.Contains("layer Happiness_Energetic", play.All("show Pet")[1]);
		}

		// The number of cup swaps (sound "cupswitch") before each cup is opened (sound "cupopen" after a shuffle).
		private static List<int> Rounds(Play play)
		{
			List<int> rounds = new List<int>();
			int count = 0;
			foreach (string line in play.lines)
			{
				if (line.Contains("sound cupswitch"))
				{
					count++;
				}
				else if (line.Contains("sound cupopen") && count > 0)
				{
					rounds.Add(count);
					count = 0;
				}
			}
			return rounds;
		}

		// The dock button while the cups are shuffled: the shuffle stops after the pair in motion, the cups go up, the pet comes out.
		[Fact]
		public void DockButtonDuringTheShuffleEndsTheCupsGame()
		{
			// The dock button comes at 15.5 s, while the cups are still being shuffled.
			Play play = Play.Run("Playroom", inRoom + "drag CupItem 512 300 0.5\nwait 6\ntap DockButton\nwait 5\nshow Cup1\nshow MainCamera\nquit");

			float up = play.When("sound cupopen");
			Assert.InRange(up, 15.6f, 16.2f);
			// There is no swap after the lift.
			Assert.True(play.Has("sound cupswitch") && play.When("sound cupswitch", up) < 0f);
			Assert.Equal(up, play.When("anim Pet ShellOutOf"));
			// All three cups go up.
			Assert.Equal(3, play.All("sound cupopen").Count);
			Assert.False(play.Has("CupHappy") || play.Has("CupDisappointed"));
			Assert.True(play.When("anim Pet BlendWalk", up) > up + 2f);
			Assert.Contains("scale (0.0, 0.0, 0.0)", play.All("show Cup1")[0]);
			Assert.Contains("position (0.0, 3.0, -7.0)", play.All("show MainCamera")[0]);
		}

		[Fact]
		public void BubbleBlowerBlowsBubblesThePetJumpsAtAndTheDockButtonPutsItAway()
		{
			// a bubble blown full (2 s), a small one popped by a tap, the tool put away, then taken out again
			Play play = Play.Run("Playroom", inRoom + blower + "press BlowerTool\nwait 2.5\nrelease\nwait 6\ntap BlowerTool\nwait 1\ntap BubbleBody\nwait 1\n" +
				"tap DockButton\nwait 1\nshow BlowerToolModel\ntap DockButton\nwait 0.5\n" + blower + "quit");

			float blow = play.When("sound tapbubbleblower");
			Assert.InRange(blow, 11.6f, 11.7f);
			float made = play.When("sound bubblerelease");
			Assert.InRange(made, blow + 1.9f, blow + 2.1f);
			float watch = play.When("anim Pet Run", made);
			Assert.InRange(watch, made + 1f, made + 1.1f);
			float jump = play.When("anim Pet JumpAtBubble");
			Assert.InRange(jump, made + 3f, made + 3.1f);
			Assert.Equal(jump, play.When("sound jump"));
			Assert.InRange(play.When("sound bubbleburstbig"), jump, jump + 0.6f);
			float small = play.When("sound tapbubbleblower", jump);
			Assert.InRange(play.When("sound bubblerelease", small), small, small + 0.1f);
			Assert.InRange(play.When("sound bubbleburst", small), small + 1f, small + 1.1f);
			// This show comes after the first dock button, with the tool put away.
			Assert.Contains("renderer off", play.All("show BlowerToolModel")[0]);
			float away = play.When("anim Pet BlendWalk", small);
			Assert.InRange(away, small + 2f, small + 2.8f);
			Assert.True(play.When("anim Pet Run", away) > away);
		}

		// Bubbles left when the tool is put away fly off and burst silently on the fly-out area, which is no burst by the pet:
		// the pet's hunger is as in a run without a bubble.
		[Fact]
		public void BubblesFlyingOffBurstWithoutAReward()
		{
			// The moods are read before the next Run, which clears the data folder.
			Play play = Play.Run("Playroom", inRoom + blower + "tap BlowerTool\nwait 0.5\ntap DockButton\nwait 10\nshow BubbleBody\nwait 10\nshow BubbleBody\nquit");
			float hunger = MoodTests.SavedMoods()["Hunger"];
			// The same steps without the tap give the hunger with no bubble.
			Play.Run("Playroom", inRoom + blower + "wait 0.5\ntap DockButton\nwait 20\nquit");

			Assert.True(play.Has("sound bubblerelease"));
			// The second show fails with "no object", since the bubble has gone by then.
			Assert.Single(play.All("show BubbleBody"));
			Assert.True(play.Has("error no object BubbleBody"));
			Assert.False(play.Has("sound bubbleburst"));
			Assert.InRange(hunger - MoodTests.SavedMoods()["Hunger"], -0.01f, 0.01f);
		}
	}
}
