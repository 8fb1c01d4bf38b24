/*
 * Scripted runs of the Bathroom scene: the entrance, swimming to tapped water, bubbles, hot water,
 * washing with shampoo and brush, the diving board, the frog, the toys and the way in from the
 * main room's map. Most scripts begin with the playing prefix, so their first tap or drag falls at
 * 6.5 s, and the time windows in the asserts are counted from that start. Each assert reads the
 * recorded clips, sounds, logs and show snapshots of its run. Runs that need another mood or
 * health go through WithMood.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	// The bathroom started directly: the pet slides in at 0.5 s, dives out and plays with the toys from ~5.6 s (dock and map shown).
	// Screen points (room camera): 676 453 water at (1.5, 0, 2.5); 578 455 over the water beside the pet; 920 533 over the right bank.
	public class BathroomTests
	{
		/// <summary>
		/// Waits past the ~5.6 s point where play begins, so the next action lands at 6.5 s; the
		/// 6.5–6.7 s windows for Swim, TickleLaugh and JumpToWater start there.
		/// </summary>
		private const string playing = "wait 6.5\n";
		/// <summary>
		/// Pulls the board to screen point 763 475; BigJumpAndJumpOnTheDockButton pulls it 110
		/// pixels further, to 763 365, and expects BigJump instead of SmallJump.
		/// </summary>
		private const string boardPulled = "press DivingBoardCollider\nmove 763 475 0.3\nwait 0.3\nrelease\n";
		private const string bucketPulled = "press BucketHandle\nmove 383 548 0.3\nwait 0.5\nrelease\n";
		/// <summary>
		/// The washing and dock-button tests both go on from the end of these steps, which is why
		/// Shampoo in one and DiveIn in the other share the 10.3–10.5 s window.
		/// </summary>
		private const string shampooReady = playing + "drag ShampooItem 512 300 0.5\nwait 2\ntap ShampooBottle\nwait 1.2\n";

		// A run whose saved mood is the PlayerPrefs string "petmoodstate" (and health "pethealthstate").
		private static Play WithMood(string mood, string health, string script)
		{
			// The first run only quits; Saved is chained on it so that both values are written
			// before Again starts the run that follows the script.
			Play.Run("Bathroom", "quit").Saved("petmoodstate", mood).Saved("pethealthstate", health);
			return Play.Again("Bathroom", script);
		}

		/// <summary>
		/// From the windows: SlideInIdle at 0.5–0.6 s, DiveOut at 3–3.1 s, Idle at 5.5–5.7 s. The
		/// toys dropped after 6.5 s are pushed away after 7 s. If each drag takes its 0.5 s, the
		/// pet tap comes at about 14.5 s (6.5 + 0.5 + 1 + 0.5 + 6), so Tap is searched from 14 s.
		/// </summary>
		[Fact]
		public void PetSlidesInDivesAndPlaysWithTheToys()
		{
			Play play = Play.Run("Bathroom", playing + "drag Duck 578 455 0.5\nwait 1\ndrag Boat TotoHeadDrag 0.5\nwait 6\ntap TotoCollider\nwait 1\nquit");

			Assert.InRange(play.When("anim Pet SlideInIdle"), 0.5f, 0.6f);
			Assert.True(play.Has("sound slidein") && play.Has("sound petfallinwater"));
			float dive = play.When("anim Pet DiveOut");
			Assert.InRange(dive, 3f, 3.1f);
			Assert.InRange(play.When("anim Pet Idle", dive), 5.5f, 5.7f);
			float push = play.When("anim Pet PushToysAway");
			Assert.True(push > 7f && play.When("sound pethitwater", push) > 0f);
			Assert.True(play.When("anim Pet ShakeOffToy") > 9f && play.Has("sound shaketoy"));
			Assert.True(play.When("anim Pet Tap", 14f) > 0f);
		}

		[Fact]
		public void PetSwimsWhereTheWaterIsTappedAndKeepsSwimmingAround()
		{
			Play play = Play.Run("Bathroom", playing + "tap 676 453\nwait 6\nshow Pet\nwait 8\nquit");

			Assert.InRange(play.When("anim Pet Swim"), 6.5f, 6.7f);
			Assert.True(play.Has("sound tapwater") && play.Has("sound swim"));
			// The snapshot at 12.5 s (6.5 + 6) finds the pet idle on the tapped water point. A
			// later Swim, searched from 12.6 s, shows that it sets off again without another tap.
			Assert.True(play.Has("show Pet active True position (1.5, 0.0, 2.5) anim Idle"));
			Assert.True(play.When("anim Pet Swim", 12.6f) > 0f);
		}

		// Water tapped just ahead of the pet (512 368, at (0, 0, 0.72)): it arrives already facing ahead, stops and later swims on.
		[Fact]
		public void PetSwimsToTheWaterJustAheadAndGoesOnSwimmingAround()
		{
			Play play = Play.Run("Bathroom", playing + "tap 512 368\nwait 4\nquit");

			float idle = play.When("anim Pet Idle", 6.6f);
			Assert.InRange(idle, 6.6f, 7.5f);
			Assert.True(play.When("anim Pet Swim", idle) > 0f);
		}

		[Fact]
		public void BubblesMakeThePetLaughAndFloatAndOffItSwimsBack()
		{
			Play play = Play.Run("Bathroom", playing + "tap Valve\nwait 6\nshow Bubbles1Particles\ntap Valve\nwait 4\nshow Pet\nquit");

			// The valve opens at 6.5 s and closes at 12.5 s. The laugh comes at once and floating
			// after 7.5 s. After the valve closes, the pet swims back and rests at (0, 0, 1), the
			// same point the diving-board test ends on.
			Assert.InRange(play.When("anim Pet TickleLaugh"), 6.5f, 6.6f);
			Assert.True(play.Has("sound bubbling") && play.Has("sound valve"));
			Assert.True(play.When("anim Pet IdleToFloating") > 7.5f && play.Has("sound lieinwater"));
			Assert.True(play.Has("show Bubbles1Particles active True position (-1.0, 0.0, 1.5) rotation (0.0, 0.0, 0.0) particles"));
			float back = play.When("anim Pet Swim", 12.5f);
			Assert.True(back > 0f && play.When("anim Pet Idle", back) > 0f);
			Assert.True(play.Has("show Pet active True position (0.0, 0.0, 1.0) anim Idle"));
		}

		// A tap's clip goes back to Idle, so bubbles turned on after it still make the pet laugh.
		[Fact]
		public void BubblesAfterATapOnThePetMakeItLaugh()
		{
			Play play = Play.Run("Bathroom", playing + "tap TotoCollider\nwait 4\ntap Valve\nwait 1\nquit");

			// Searching from 10.5 s (6.5 + 4), the time of the valve tap, leaves out anything that
			// came with the earlier tap on the pet.
			Assert.True(play.When("anim Pet TickleLaugh") > 10.5f);
		}

		[Fact]
		public void HotWaterBucketWarmsThenHeatsTheWaterWhichCoolsStepByStep()
		{
			Play play = Play.Run("Bathroom", playing + bucketPulled + "wait 4.5\nshow Steam\n" + bucketPulled + "wait 3\nshow Steam\nwait 5\nshow HeadMesh\nwait 8\nshow HeadMesh\nshow Steam\nquit");

			Assert.True(play.Has("sound bucketpull") && play.Has("anim Waterfall start") && play.Has("sound hotwater"));
			// From the windows: the first pull warms the water (8.7–8.8 s) and the second heats it
			// (HotIn at 14.1–14.2 s, the hot sound at the same moment). It then cools to warm at
			// 21–21.3 s and to normal at 28–28.3 s, about 7 s per step.
			float warm = play.When("anim Pet EnjoyWarmWater");
			Assert.InRange(warm, 8.7f, 8.8f);
			float hot = play.When("anim Pet HotIn");
			Assert.InRange(hot, 14.1f, 14.2f);
			Assert.True(play.When("sound hot", hot - 0.1f) == hot);
			// Counting each pull as 0.8 s, the Steam snapshots fall at about 11.8 s (warm, 6
			// particles), 15.6 s (hot, 14) and 28.6 s (normal again, 0).
			List<string> steam = play.All("show Steam");
			Assert.EndsWith("particles 6", steam[0]);
			Assert.EndsWith("particles 14", steam[1]);
			Assert.EndsWith("particles 0", steam[2]);
			// The first HeadMesh snapshot, at about 20.6 s, comes just before the 21 s step to
			// warm and expects _FadeFactor 1. The second, at about 28.6 s, comes after normal and
			// expects 0. The space after the digit stops a longer value such as 10 from matching.
			List<string> face = play.All("show HeadMesh");
			Assert.Contains("_FadeFactor 1 ", face[0]);
			Assert.Contains("_FadeFactor 0 ", face[1]);
			Assert.InRange(play.When("log OnWaterBecomeWarm", hot), 21f, 21.3f);
			Assert.InRange(play.When("log OnWaterBecomeNormal"), 28f, 28.3f);
		}

		[Fact]
		public void WashingPaintsBubblesTheBrushCleansThemAndThePetRinses()
		{
			Play play = Play.Run("Bathroom", shampooReady + "show MainCamera\ntap ShampooOnHead\nwait 0.5\npress PainterBody\nwait 1.7\nrelease\nwait 1\n" +
				"press Brush\nmove PainterBody 0.5\nmove PainterHead 0.3\nmove PainterBody 0.3\nrelease\nwait 5\nshow MainCamera\nquit");

			// The close-up position is looked for in the snapshot taken just before the shampoo is
			// put on; the final snapshot, after the rinse, expects the room view (0, 3.5, -6.5)
			// that the shampoo-on-dock test also checks.
			Assert.True(play.Has("show MainCamera active True position (0.0, 1.3, -0.6)"));
			Assert.True(play.Has("anim ShampooFoam shampooSquirt") && play.Has("sound pressshampoo"));
			Assert.InRange(play.When("anim Pet Shampoo"), 10.3f, 10.5f);
			float brush = play.When("sound brushappear");
			Assert.InRange(brush, 12.6f, 12.8f);
			float good = play.When("anim Pet BrushGood");
			// The brush goes over body, head and body again, but only two brush sounds are
			// required, and BrushGood must come after the brush appears.
			Assert.True(good > brush && play.All("sound brush").Count >= 2);
			float rinse = play.When("anim Pet DiveIn");
			Assert.True(rinse > good && play.When("sound petoutofwater", rinse) > 0f);
			Assert.True(play.When("anim Pet Idle", rinse) > 0f);
			Assert.True(play.Has("show MainCamera active True position (0.0, 3.5, -6.5)"));
		}

		// The dock button ends the washing: with the shampoo out the pet rinses, before it the toys come back at once;
		// either way the pet reacts to taps again.
		[Fact]
		public void DockButtonEndsTheWashingEarly()
		{
			Play rinsed = Play.Run("Bathroom", shampooReady + "tap DockButton\nwait 4\ntap TotoCollider\nwait 1\nquit");
			float rinse = rinsed.When("anim Pet DiveIn");
			Assert.InRange(rinse, 10.3f, 10.5f);
			// Only a Tap after 14 s counts: the scripted tap comes about 4 s after the dock tap,
			// well after the rinse has begun.
			Assert.True(rinsed.When("anim Pet Tap", rinse) > 14f);

			// The dock is tapped after the shampoo drag but before the bottle tap of shampooReady,
			// so no DiveIn may follow.
			Play stopped = Play.Run("Bathroom", playing + "drag ShampooItem 512 300 0.5\nwait 2\ntap DockButton\nwait 1.5\ntap TotoCollider\nwait 1\nquit");
			Assert.False(stopped.Has("anim Pet DiveIn"));
			Assert.True(stopped.When("anim Pet Tap") > 10f);
		}

		[Fact]
		public void PetClimbsTheDivingBoardAndJumpsIntoTheWater()
		{
			Play play = Play.Run("Bathroom", playing + "tap DivingBoardCollider\nwait 8\nshow Pet\n" + boardPulled + "wait 5.5\nshow Pet\nquit");

			Assert.InRange(play.When("anim Pet Swim"), 6.5f, 6.7f);
			float climb = play.When("anim Pet ClimbToBoard");
			// The board tap at 6.5 s first sends the pet swimming. The climb comes after 8 s and
			// the Mushroom clip starts at the same moment. The snapshot at 14.5 s (6.5 + 8) finds
			// the pet standing on the board at (2, 1, 3.4) before the pull.
			Assert.True(climb > 8f && play.When("anim Mushroom mushroom") == climb && play.Has("sound jumptoboard"));
			Assert.True(play.Has("show Pet active True position (2.0, 1.0, 3.4) anim StandIdle"));
			Assert.True(play.Has("sound dragdivingboard") && play.Has("anim Pet BindKnees"));
			float jump = play.When("anim Pet SmallJump");
			Assert.True(jump > 0f && play.When("sound divingboardsmall") == jump);
			Assert.True(play.When("sound diveintowater", jump) > 0f && play.When("anim Pet DiveOut", jump) > 0f);
			Assert.True(play.Has("show Pet active True position (0.0, 0.0, 1.0) anim Idle"));
		}

		// A longer pull makes a big jump; the dock button on the board makes the pet jump by itself.
		[Fact]
		public void BigJumpAndJumpOnTheDockButton()
		{
			Play big = Play.Run("Bathroom", playing + "tap DivingBoardCollider\nwait 8\npress DivingBoardCollider\nmove 763 365 0.3\nwait 0.3\nrelease\nwait 2\nquit");
			Assert.True(big.When("anim Pet BigJump") > 0f && big.Has("sound divingboardbig") && !big.Has("SmallJump"));

			Play own = Play.Run("Bathroom", playing + "tap DivingBoardCollider\nwait 8\ntap DockButton\nwait 2\nquit");
			// Here the dock button is tapped at 14.5 s while the pet stands on the board, and no
			// pull is made; the board's anim2 after that time, followed by a DiveOut, shows the
			// jump came anyway.
			Assert.True(own.When("anim DivingBoardCollider anim2") > 14.5f && own.When("anim Pet DiveOut", 14.5f) > 0f);
		}

		// Tired or sick, the pet shakes its head instead of going to the diving board (swimming, another shake; its sound waits 5 s).
		[Fact]
		public void DivingBoardIsRefusedWhenTiredOrSick()
		{
			Play tired = WithMood("Happiness|3,Hunger|6,Hygiene|7,", "Healthy", playing + "tap DivingBoardCollider\nwait 2\ntap 676 453\nwait 0.5\ntap DivingBoardCollider\nwait 2\nquit");
			float shake = tired.When("anim Pet ShakeHead");
			Assert.True(shake > 6.5f && tired.When("sound shakehead") == shake);
			// The second board tap comes 2.5 s after the first (water tapped at 8.5 s, board again
			// at 9 s), while the pet swims, so SwimShakeHead is played without its sound.
			Assert.True(tired.When("anim Pet SwimShakeHead") > shake && !tired.Has("sound swimshakehead"));
			Assert.False(tired.Has("ClimbToBoard"));

			Play sick = WithMood("Happiness|6,Hunger|6,Hygiene|7,", "Sick", playing + "tap DivingBoardCollider\nwait 2\nquit");
			// Sick with happiness 6 still refuses; having no Swim shows the pet never set off for
			// the board.
			Assert.True(sick.When("anim Pet ShakeHead") > 6.5f && !sick.Has("anim Pet Swim"));
		}

		[Fact]
		public void FrogJumpsIntoTheWaterSitsOnAStoneAndFleesFromThePetBackToTheTree()
		{
			Play play = Play.Run("Bathroom", playing + "tap Frog\nwait 7\nshow Frog\ntap Frog\nwait 12\nshow Frog\ntap TotoCollider\nwait 1\nquit");

			// The frog is tapped at 6.5 s and 13.5 s. After the first tap it sits on a stone at
			// (2.6, 0.1, 1.6). After the second the pet swims (after 13.5 s); only then is the
			// frog startled, and it ends croaking at (-2.1, 2.2, 3.0). The pet tap near 25.5 s
			// must still get a Tap.
			Assert.InRange(play.When("anim Frog JumpToWater"), 6.5f, 6.6f);
			Assert.True(play.Has("sound frogjumpintowater") && play.Has("anim Frog Swim") && play.Has("sound frogjumpout"));
			Assert.True(play.Has("show Frog active True position (2.6, 0.1, 1.6) anim Idle"));
			float swim = play.When("anim Pet Swim");
			float scared = play.When("anim Frog Surprised");
			Assert.True(swim > 13.5f && scared > swim && play.Has("sound frogscared"));
			Assert.True(play.When("anim Pet Surprise", scared) > 0f && play.When("sound frogjumpaway", scared) > 0f);
			Assert.True(play.Has("show Frog active True position (-2.1, 2.2, 3.0) anim Croak"));
			Assert.True(play.When("anim Pet Tap", 25f) > 0f);
		}

		// Seed 1, happiness 7.3: the first toy afloat makes the pet energetic.
		[Fact]
		public void ToysFloatAndRewardOnTheGroundRespawnAndTheGrassShakes()
		{
			Play play = WithMood("Happiness|7.3,Hunger|6,Hygiene|7,", "Healthy", playing + "show Pet\ndrag Duck 578 455 0.5\nwait 1\nshow Pet\nshow Duck\n" +
				"drag Fish 920 533 0.5\nwait 1\nshow Fish\nwait 5\nshow Fish\ntap Grass\nwait 1.5\nquit");

			// The order of the snapshots matters: pet[0] is taken before the duck drop and pet[1]
			// after it. The fish, dropped over the right bank, lies at (3.8, 0.2, 3.0) and 5 s
			// later is expected somewhere else.
			List<string> pet = play.All("show Pet");
			Assert.Contains("layer Happiness_Normal 1", pet[0]);
			Assert.Contains("layer Happiness_Energetic 1", pet[1]);
			Assert.True(play.Has("sound duck") && play.Has("sound toyfallinwater"));
			Assert.Contains("position (0.5, 0.1, 1.0)", play.All("show Duck")[0]);
			List<string> fish = play.All("show Fish");
			Assert.Contains("position (3.8, 0.2, 3.0)", fish[0]);
			Assert.Contains("position (998.0, -4.0, 12.0)", fish[1]);
			float shake = play.When("anim Grass grassShake");
			Assert.True(shake > 0f && play.When("sound tapgrass") == shake && play.When("anim Grass grassIdle", shake) > 0f);
		}

		// A dropped toy turns its drag planes off: the water behind them takes taps again.
		[Fact]
		public void WaterTakesTapsAfterAToyDrop()
		{
			Play play = Play.Run("Bathroom", playing + "drag Duck 578 455 0.5\nwait 1\ntap 676 453\nwait 1\nquit");
			// The duck is dropped at about 7 s and the water tapped about a second later, so a
			// Swim found after 7 s comes from that tap.
			Assert.True(play.When("anim Pet Swim", 7f) > 0f);
		}

		[Fact]
		public void ShampooBottleDroppedOnTheDockFliesBack()
		{
			Play play = Play.Run("Bathroom", playing + "drag ShampooItem 512 40 0.5\nwait 1\nshow ShampooItem\nshow MainCamera\nquit");
			Assert.True(play.Has("show ShampooItem active True position (999.5, -4.0, 12.0)"));
			Assert.True(play.Has("show MainCamera active True position (0.0, 3.5, -6.5)"));
		}

		[Fact]
		public void MapBathroomButtonLoadsTheBathroom()
		{
			Play play = Play.Returning("Mainroom", "wait 5\ntap MapToggle\nwait 1\ntap MapBathroom\nwait 1.5\nquit");
			float scene = play.When("scene Bathroom");
			Assert.InRange(scene, 6.6f, 6.8f);
			// MapBathroom is tapped at 6 s (5 + 1) and the scene loads 0.6–0.8 s later. The
			// slide-in is then timed from the load, taking the same 0.5–0.6 s as in a direct
			// start.
			Assert.InRange(play.When("anim Pet SlideInIdle", scene), scene + 0.5f, scene + 0.6f);
		}
	}
}
