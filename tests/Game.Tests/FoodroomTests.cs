/*
 * Runs the food room from newline-separated scripts of waits, taps, presses, drags and show
 * requests, then checks the recorded log lines. When is used as the time of the first matching
 * line, optionally searching from a given time, and a result of -1 means no such line. Has and All
 * test for and collect matching lines. Rewards are checked through MoodTests.SavedMoods, which
 * depends on each script ending in quit so that the moods are saved. A sick pet is set up by a
 * quit-only run whose saved values are replaced before Play.Again starts the scripted run.
 */
using Xunit;

namespace Game.Tests
{
	// The food room entered at once (the pet slides in, the default activity runs from ~3.6 s); moods start at
	// happiness 6 and hunger 6, and a reward shows in the moods saved on quit.
	public class FoodroomTests
	{
		// A run whose pet is sick (happiness 1 in the saved mood).
		private static Play Sick(string script)
		{
			// The quit-only run comes first so the chained Saved values are in place when
			// Play.Again starts the real script. Hunger and hygiene keep ordinary values, so
			// happiness 1 is the only thing that makes the pet sick.
			Play.Run("Foodroom", "quit").Saved("petmoodstate", "Happiness|1,Hunger|6,Hygiene|7,");
			return Play.Again("Foodroom", script);
		}

		/// <summary>
		/// Timeline: shows at 1 s, 3.5 s (1 + 2.5) and 4.5 s. Pet is shown at 1 s and 3.5 s,
		/// MapScroll and DockPanel at 1 s and 4.5 s.
		/// </summary>
		[Fact]
		public void PetSlidesInLandsAndTheMapAndDockComeIn()
		{
			Play play = Play.Run("Foodroom", "wait 1\nshow Pet\nshow MapScroll\nshow DockPanel\nwait 2.5\nshow Pet\nwait 1\nshow MapScroll\nshow DockPanel\nquit");

			// The slide-in sound must start at about the first show, between 1 s and 1.1 s.
			Assert.InRange(play.When("sound petslidein"), 1f, 1.1f);
			Assert.True(play.Has("show Pet active True position (-7.0, 0.3, 1.0)"));
			// The pet must still be sliding before it rotates to land.
			Assert.True(play.When("anim Pet SlideIdle") < play.When("anim Pet RotateToLand"));
			Assert.True(play.Has("show Pet active True position (0.0, 0.0, 0.0) anim RotateToLand"));
			// The default activity (BlendWalk) takes over at about 3.6 s, after the pet has
			// landed.
			Assert.InRange(play.When("anim Pet BlendWalk"), 3.5f, 3.7f);
			// Split(", ")[1] takes the y of "position (x, y, z)". The map scroll is at y 12 at 1 s
			// and has come down to 8 by 4.5 s.
			Assert.Equal(new[] { "12.0", "8.0" }, play.All("show MapScroll").ConvertAll(l => l.Split(", ")[1]));
			// The dock panel rises from y -7 at 1 s to y -4 at 4.5 s.
			Assert.Equal(new[] { "-7.0", "-4.0" }, play.All("show DockPanel").ConvertAll(l => l.Split(", ")[1]));
		}

		// Dock food let go away from the pet drops to the floor; the pet walks to it later, eats it, and it is gone.
		[Fact]
		public void PetWalksToATapAndEatsFoodLyingOnTheGround()
		{
			// Tap ground at 5 s, show the pet at 8 s, then drag the dock food to the screen point
			// over 0.5 s and release. The food is shown about 1 s later, and again 25 s after
			// that.
			Play play = Play.Run("Foodroom", "wait 5\ntap 300 250\nwait 3\nshow Pet\npress FoodDockItem\nmove 700 420 0.5\nrelease\nwait 1\n" +
				"show FoodPiece(Clone)\nwait 25\nshow FoodPiece(Clone)\nquit");

			// The ground tap is answered at once, within 0.2 s of the 5 s tap.
			Assert.InRange(play.When("sound tapground"), 5f, 5.2f);
			Assert.True(play.Has("show Pet active True position (-1.5, 0.0, 0.3) anim Idle"));
			// The released food lies on the floor near y 0.1, away from the pet at x -1.5.
			Assert.True(play.Has("show FoodPiece(Clone) active True position (1.8, 0.1, 2.7)"));
			float eat = play.When("anim Pet Chewing");
			// Chewing only after 20 s shows that the pet goes to the food some time after it
			// lands. Swallowing must follow that chewing.
			Assert.True(eat > 20f && play.When("sound swallowfood", eat) > 0f);
			// The late show finds no object, because the eaten food piece was removed.
			Assert.True(play.Has("error no object FoodPiece(Clone)"));
			// Hunger started at 6, so a value above 6.5 is the eating reward.
			Assert.True(MoodTests.SavedMoods()["Hunger"] > 6.5f);
		}

		[Fact]
		public void SandwichIsMadeEatenWithItsRewardAndThePlateLicked()
		{
			// The table is tapped at 5 s and the first clip is dragged at 11 s. Clip2's ingredient
			// goes straight to the pet, while the others and the salt go onto the bottom bread
			// before the finished sandwich is fed. The plate is then held at the pet for 3 s
			// before the dock button is tapped.
			Play play = Play.Run("Foodroom", "wait 5\ntap SandwichTable\nwait 6\ndrag Clip1/Ingredient/IngredientTouch BottomBread\nwait 1\n" +
				"show SandwichContainer/Ingredient\ndrag Clip2/Ingredient/IngredientTouch PetHeadCollider\nwait 4\n" +
				"drag Clip3/Ingredient/IngredientTouch BottomBread\nwait 1\ndrag Clip2/Ingredient(Clone)/IngredientTouch BottomBread\nwait 3\n" +
				"drag Salt/Bottle BottomBread 0.1\nwait 0.5\ndrag SandwichContainer/SandwichTouch PetHeadCollider\nwait 5\n" +
				"press SandwichPlate\nmove PetHeadCollider 0.5\nwait 3\nrelease\nwait 1\ntap DockButton\nwait 3\nshow MainCamera\nquit");

			// The sandwich appears after the pet has run to its seat.
			float sit = play.When("anim Pet RunToSit");
			Assert.True(sit > 5f && play.When("sound sandwishappear", sit) > 0f);
			Assert.Equal(3, play.All("clipShakeToStop").Count);
			Assert.True(play.Has("show SandwichContainer/Ingredient active True"));
			// Feeding Clip2's ingredient directly makes the pet chew while seated, at about 13 s.
			float ingredient = play.When("anim Pet SitChewing");
			Assert.InRange(ingredient, 12.5f, 13.5f);
			// Searching from the ingredient time skips earlier matches and finds the expectation
			// before the whole sandwich is eaten.
			float made = play.When("anim Pet ExpectBeforeEat", ingredient);
			Assert.True(made > 18f && play.When("sound salt", made) > 0f);
			float eaten = play.When("anim Pet HappyAfterEatSandwich");
			// The SitChewing found after made must come before the happy reaction, so the sandwich
			// is chewed first.
			Assert.True(eaten > made && play.When("anim Pet SitChewing", made) < eaten);
			// Licking the plate follows eating, then the pet runs off (BlendRun) once the dock
			// button is tapped.
			float lick = play.When("anim Pet Lick", eaten);
			Assert.True(lick > 0f && play.When("sound lickicecream", lick) > 0f);
			Assert.True(play.When("anim Pet BlendRun", lick) > 0f);
			// The main camera ends back at (0.0, 3.0, -7.0) after the sandwich activity.
			Assert.True(play.Has("show MainCamera active True position (0.0, 3.0, -7.0)"));
			// Hunger rises from 6 to above 7.5.
			Assert.True(MoodTests.SavedMoods()["Hunger"] > 7.5f);
		}

		// A second sandwich in one run, ended while the plate is still at the pet: the pet runs back without sitting.
		[Fact]
		public void SecondSandwichEndedWithThePlateAtThePetRunsBack()
		{
			// The {0} is filled with 1 and then 3, so each sandwich uses one clip's ingredient on
			// basket bread before being fed.
			string sandwich = "drag Clip{0}/Ingredient/IngredientTouch BottomBread\nwait 1\ndrag BasketBread BottomBread\nwait 2\n" +
				"drag SandwichContainer/SandwichTouch PetHeadCollider\nwait 5\n";
			// Only 0.2 s passes after the move before the release, and the dock tap follows at
			// once, so the activity ends with the plate still at the pet.
			Play play = Play.Run("Foodroom", "wait 5\ntap SandwichTable\nwait 6\n" + string.Format(sandwich, 1) + "drag BasketBread BottomBread\nwait 5\n" +
				string.Format(sandwich, 3) + "press SandwichPlate\nmove PetHeadCollider 0.5\nwait 0.2\nrelease\ntap DockButton\nwait 3\nquit");

			float lick = play.When("anim Pet Lick");
			Assert.True(lick > 0f && play.When("anim Pet BlendRun", lick) > 0f);
			// -1 means no Sit line follows the lick.
			Assert.Equal(-1f, play.When("anim Pet Sit", lick));
		}

		[Fact]
		public void PetDrinksWhileTheBottleIsHeldAndTheDockButtonEndsItWithItsReward()
		{
			// Timeline: bottle tapped at 5 s, pressed at 10 s, released at 11 s, dock button
			// tapped at 12 s.
			Play play = Play.Run("Foodroom", "wait 5\ntap WaterBottle\nwait 5\npress WaterBottle\nwait 1\nrelease\nwait 1\ntap DockButton\nwait 4\nquit");

			Assert.True(play.When("anim Pet StartWalkToWater") < play.When("anim Pet WaitToDrink"));
			float drink = play.When("anim Pet DrinkWater");
			// Drinking starts as the bottle is pressed, in step with the waterout sound.
			Assert.InRange(drink, 10f, 10.2f);
			Assert.Equal(drink, play.When("sound waterout"));
			// On release at 11 s the pet goes back to waiting.
			Assert.InRange(play.When("anim Pet WaitToDrink", drink), 11.1f, 11.2f);
			float end = play.When("anim Pet DrinkWaterEnd");
			Assert.True(end > 12f && play.When("anim Pet BlendRun", end) > 0f);
			// Starting from hunger 6, a value above 6.8 is the drinking reward.
			Assert.True(MoodTests.SavedMoods()["Hunger"] > 6.8f);
		}

		// Ended before a drop was drunk: no reward.
		[Fact]
		public void WaterEndedBeforeDrinkingGivesNoReward()
		{
			// The dock button is tapped at 10 s without ever pressing the bottle.
			Play play = Play.Run("Foodroom", "wait 5\ntap WaterBottle\nwait 5\ntap DockButton\nwait 3\nquit");

			Assert.True(play.Has("anim Pet DrinkWaterEnd"));
			// Hunger stays close to its starting value of 6.
			Assert.True(MoodTests.SavedMoods()["Hunger"] < 6.2f);
		}

		[Fact]
		public void PetChasesATappedBirdABusyBirdOnlyFliesOffAndTheBranchDropsLeaves()
		{
			// Bird1 is tapped at 5 s and Bird2 at 5.5 s, while the pet is already chasing. Bird1
			// is shown at 6.5 s and 14.5 s.
			Play play = Play.Run("Foodroom", "wait 5\ntap Bird1\nwait 0.5\ntap Bird2\nwait 1\nshow Bird1\nwait 8\nshow Bird1\ntap Branch\nwait 1\nquit");

			Assert.InRange(play.When("anim Bird1Model Fly"), 5f, 5.2f);
			Assert.Equal(play.When("anim Bird1Model Fly"), play.When("sound birdflylong"));
			float chase = play.When("anim Pet ChaseBirdJump");
			Assert.True(play.When("anim Pet BlendRun", 5f) < chase);
			// The second bird only makes the short flight, and just one long flight is recorded.
			Assert.Equal(play.When("anim Bird2Model Fly"), play.When("sound birdflyshort"));
			Assert.Single(play.All("sound birdflylong"));
			// The pet is idle again before the bird settles back.
			Assert.True(play.When("anim Pet Idle", chase) < play.When("anim Bird1Model Idle", chase));
			// At 6.5 s Bird1 is away from its perch; by 14.5 s it is back at (-2.8, 2.4, 3.5).
			Assert.DoesNotContain("position (-2.8, 2.4, 3.5)", play.All("show Bird1")[0]);
			Assert.Contains("position (-2.8, 2.4, 3.5)", play.All("show Bird1")[1]);
			Assert.True(play.Has("sound leaf"));
			// Happiness rises from 6 to above 6.8.
			Assert.True(MoodTests.SavedMoods()["Happiness"] > 6.8f);
		}

		// Another activity cancels the chase; afterwards a tapped bird is chased again.
		[Fact]
		public void BirdChaseCancelledByTheWaterCanStartAgain()
		{
			// Bird1 is tapped at 5 s, the water at 6.5 s, the dock button at 11.5 s and Bird1
			// again at 15.5 s.
			Play play = Play.Run("Foodroom", "wait 5\ntap Bird1\nwait 1.5\ntap WaterBottle\nwait 5\ntap DockButton\nwait 4\ntap Bird1\nwait 3\nquit");

			Assert.True(play.When("anim Pet StartWalkToWater") > 6.6f);
			// The long flight is searched from 15 s to find the second chase, not the first.
			float again = play.When("sound birdflylong", 15f);
			Assert.True(again > 15f && play.When("anim Pet ChaseBirdJump", again) > 0f);
			// No short flight is heard, so the cancelled chase no longer counts the bird as busy.
			Assert.False(play.Has("birdflyshort"));
		}

		// From the far corner the pet is still running when the bird turns back: twice, so the second chase has an old one before it.
		[Fact]
		public void BirdBackBeforeThePetArrivesEndsTheChaseWithoutFault()
		{
			// Each round takes 37 s, and both rounds follow the 5 s wait. The far corner is tapped
			// at 5 s and 42 s, and the bird at 30 s and 67 s.
			string far = "tap 950 500\nwait 25\ntap Bird1\nwait 12\n";
			Play play = Play.Run("Foodroom", "wait 5\n" + far + far + "quit");

			// No error line may appear in the log.
			Assert.False(play.Has("error"));
			// A search from 45 s looks at the second round. Idle must come after any chase jump
			// found from that run, and -1 counts as none.
			float run = play.When("anim Pet BlendRun", 45f);
			Assert.True(run > 0f && play.When("anim Pet Idle", run) > play.When("anim Pet ChaseBirdJump", run));
		}

		[Fact]
		public void IceCreamIsMadeInTheChosenColoursSprinkledLickedAndEatenWithItsReward()
		{
			// IceButton1 is held from 8 s to 9 s and IceButton3 from 9.5 s to 12.5 s, with the
			// string colour read before each release. A sprinkle bottle is tapped twice, then the
			// ice cream is held at the pet's head.
			Play play = Play.Run("Foodroom", "wait 5\ntap IceCreamMachine\nwait 3\npress IceButton1\nwait 1\ncolour IceCreamString\nrelease\nwait 0.5\n" +
				"press IceButton3\nwait 3\ncolour IceCreamString\nrelease\nwait 2\ntap SprinkleBottle1\nwait 1\ntap SprinkleBottle1\nwait 1\n" +
				"show IceCream/Sprinkle(Clone)\ncolour IceCreamModel\npress IceCream\nmove PetHeadCollider 0.5\nwait 1\nrelease\nwait 7\nquit");

			Assert.True(play.When("anim Pet BlendRun", 5f) < play.When("anim Pet Teasing"));
			Assert.Equal(2, play.All("sound icecreambutton").Count);
			// Each button gives its own string colour.
			Assert.True(play.Has("colour IceCreamString RGBA(255, 80, 80, 255)"));
			Assert.True(play.Has("colour IceCreamString RGBA(240, 220, 200, 255)"));
			Assert.InRange(play.When("sound draweropen"), 12f, 13f);
			Assert.True(play.Has("show IceCream/Sprinkle(Clone) active True"));
			// The model stays white and carries both string colours as vertex colours, in the
			// order the buttons were pressed.
			Assert.True(play.Has("colour IceCreamModel RGBA(255, 255, 255, 255) vertices RGBA(255, 80, 80, 255) RGBA(240, 220, 200, 255)"));
			float lick = play.When("anim Pet LickIceCream");
			Assert.True(lick > play.When("anim Pet ExpectBeforeEat"));
			// Four lick sounds are expected before the ice cream is chewed and eaten.
			Assert.Equal(4, play.All("sound lickicecream").Count);
			float eat = play.When("anim Pet SitChewing", lick);
			Assert.True(eat > lick && play.When("anim Pet HappyAfterEat", eat) > 0f && play.When("sound eaticecream", eat) > 0f);
			Assert.True(play.When("anim Pet BlendRun", eat) > 0f);
			// Happiness rises from 6 to above 7.3.
			Assert.True(MoodTests.SavedMoods()["Happiness"] > 7.3f);
		}

		// The dock button hides the ice cream and sends the pet back; a new start makes a fresh one.
		[Fact]
		public void IceCreamCancelledStartsAfreshNextTime()
		{
			// The first ice cream is cancelled by the dock button at about 9 s. After the camera
			// returns, the machine is used again with IceButton2 only.
			Play play = Play.Run("Foodroom", "wait 5\ntap IceCreamMachine\nwait 3\npress IceButton1\nwait 1\nrelease\ntap DockButton\nwait 3\n" +
				"show MainCamera\ntap IceCreamMachine\nwait 3\npress IceButton2\nwait 1\nrelease\ncolour IceCreamModel\nquit");

			Assert.True(play.When("anim Pet BlendRun", 9f) > 0f);
			Assert.True(play.Has("show MainCamera active True position (0.0, 3.0, -7.0)"));
			// Teasing once per start shows that the activity really began twice.
			Assert.Equal(2, play.All("anim Pet Teasing").Count);
			// The new model ends with only IceButton2's colour, so nothing is left from the
			// cancelled ice cream.
			Assert.EndsWith("vertices RGBA(120, 220, 90, 255)", play.All("colour IceCreamModel")[0]);
		}

		[Fact]
		public void DockFoodIsWaitedForJumpedAtAndEaten()
		{
			// The dock food is held in reach from about 5.5 s for 7 s before release. It is shown
			// again 5 s later.
			Play play = Play.Run("Foodroom", "wait 5\npress FoodDockItem\nmove 400 420 0.5\nwait 7\nrelease\nwait 5\nshow FoodDockItem\nquit");

			float wait = play.When("anim Pet WaitForFood");
			float jump = play.When("anim Pet JumpAtFood");
			// The pet first runs, then waits for the held food, then jumps at it as it is let go.
			Assert.True(play.When("anim Pet Run", 5f) < wait && wait < jump && play.When("sound jumpatfood") == jump);
			float eat = play.When("anim Pet Chewing");
			Assert.True(play.When("anim Pet JumpAtFoodEnd") < eat && play.When("sound swallowfood", eat) > 0f);
			// The dock item is back at its dock position after being eaten.
			Assert.True(play.Has("show FoodDockItem active True position (996.0, -4.0, 11.5)"));
			Assert.True(MoodTests.SavedMoods()["Hunger"] > 7f);
		}

		[Fact]
		public void SickPetRefusesTheDockFood()
		{
			// The sick set-up makes the same dock-food script give a refusal.
			Play play = Sick("wait 5\npress FoodDockItem\nmove 400 420 0.5\nwait 3\nrelease\nwait 1\nshow FoodDockItem\nquit");

			float refuse = play.When("anim Pet RefuseToEat");
			// The refusal comes at once as the food is pressed, at 5–5.2 s.
			Assert.InRange(refuse, 5f, 5.2f);
			Assert.Equal(refuse, play.When("sound refusetoeat"));
			// None of the eating steps appear, and no food piece is created.
			Assert.False(play.Has("WaitForFood") || play.Has("JumpAtFood") || play.Has("Chewing") || play.Has("FoodPiece"));
			Assert.True(play.Has("show FoodDockItem active True position (996.0, -4.0, 11.5)"));
		}
	}
}
