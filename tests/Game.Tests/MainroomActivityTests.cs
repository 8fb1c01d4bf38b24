using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	// The main room's bed, radio, feather, medicine and props (returning player: the default activity runs from ~3.6 s, the dock is open).
	public class MainroomActivityTests
	{
		/// <summary>
		/// Tapped at 4.5 s, the bed is climbed into and the pet is asleep by 12.5 s.
		/// </summary>
		private const string sleep = "wait 4.5\ntap Room/Bed\nwait 8\n";

		// A sick pet (happiness 1, health "Sick" saved).
		private static Play Sick(string script)
		{
			// isfirstrun "0" makes the second run a returning player's; health "Sick" is kept
			// apart from the mood.
			Play.Run("Mainroom", "quit").Saved("isfirstrun", "0").Saved("petmoodstate", "Happiness|1,Hunger|6,Hygiene|7,").Saved("pethealthstate", "Sick");
			return Play.Again("Mainroom", script);
		}

		// The x, y, z of a "show" line's position.
		private static float[] Position(string line)
		{
			// 10 is the length of "position (". "position (1.5, 0.0, 15.0) anim Idle" gives [1.5,
			// 0, 15], parsed with '.' as the decimal point in any culture.
			string inside = line.Substring(line.IndexOf("position (") + 10);
			return inside.Substring(0, inside.IndexOf(')')).Split(", ").Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
		}

		[Fact]
		public void PetSleepsInTheBedRocksPopsItsSnotHugsTheStarAndWakesOnTheDockButton()
		{
			Play play = Play.Returning("Mainroom", sleep + "show EyeCover\ntap Room/Bed\nwait 0.5\ntap Room/Bed\nwait 3\ntap PetSnot\nwait 4\n" +
				"drag StarToy/StarTouch PetOnBed 0.5\nwait 3\ntap DockButton\nwait 2\nshow EyeCover\nwait 3\nquit");

			float climb = play.When("anim Pet ClimbToBed");
			Assert.True(play.When("anim Pet Walk") < climb && play.When("anim Bed ClimbToBed") == climb);
			float asleep = play.When("anim Pet Sleep", climb);
			Assert.True(play.When("anim Pet ToBed", climb) < asleep && play.When("anim PetSnot snotin") == asleep);
			Assert.Contains("rotation (0.0, 270.0, 0.0) alpha 1", play.All("show EyeCover")[0]);
			// The first EyeCover show comes right before the first bed tap, so its time stands for
			// the rock.
			float rock = play.When("show EyeCover");
			Assert.InRange(play.When("sound swingbed"), rock, rock + 0.5f);
			float pop = play.When("sound snot");
			// PetSnot is tapped 3.5 s after the first rock (0.5 s and then 3 s).
			Assert.InRange(pop, rock + 3.5f, rock + 3.8f);
			Assert.InRange(play.When("anim PetSnot snotin", pop), pop + 2.9f, pop + 3.1f);
			Assert.True(play.When("anim Pet HugToy") > 20f && play.When("anim StarToy hugToy") > 20f);
			float wake = play.When("anim Pet HugToywakeup");
			// The star is dragged at 20 s and takes 0.5 s, and the dock button comes 3 s later:
			// 23.5 s.
			Assert.True(wake > 23.5f);
			Assert.True(play.When("anim StarToy starIdle", play.When("anim StarToy starUptoFloor", wake)) > 0f);
			Assert.True(play.When("anim Pet BlendWalk", wake) > 0f);
			Assert.Contains("renderer off", play.All("show EyeCover")[1]);
		}

		// Heavy rocking (taps in a row) makes the sleeping pet uncomfortable and pops the snot; it sleeps again as the bed calms.
		// While it sleeps, one curtain pulls the other along.
		[Fact]
		public void HeavyRockingUpsetsTheSleeperAndCurtainsMoveTogether()
		{
			Play play = Play.Returning("Mainroom", sleep + string.Concat(Enumerable.Repeat("tap Room/Bed\nwait 0.2\n", 8)) + "wait 3\ntap CurtainL\nwait 2\nquit");

			float upset = play.When("anim Pet SwipeUncomfortable");
			// Eight taps 0.2 s apart from 12.5 s; the upset and the snot pop come together.
			Assert.True(upset > 12f && play.When("sound snot") == upset);
			Assert.True(play.When("anim Pet Sleep", upset) > 0f);
			float close = play.When("anim CurtainL Close");
			// CurtainL is tapped at about 17.1 s and CurtainR closes in the same moment.
			Assert.True(close > 17f && play.When("anim CurtainR Close") == close);
		}

		// The dock button while the pet climbs in: it wakes once it is in bed.
		[Fact]
		public void DockButtonWhileClimbingWakesThePetOnceInBed()
		{
			// The dock button comes 4 s after the bed tap, before the climb ends. The pet reaches
			// Sleep after 9 s and wakes in that moment.
			Play play = Play.Returning("Mainroom", "wait 4.5\ntap Room/Bed\nwait 4\ntap DockButton\nwait 5\nquit");

			float onBed = play.When("anim Pet Sleep");
			Assert.True(onBed > 9f && play.When("anim Pet WakeUp") == onBed);
			Assert.True(play.When("anim Pet BlendWalk", onBed) > 0f);
		}

		// The dock button just after the star goes in, and again as the pet wakes: it wakes once and the dock button turns back once.
		[Fact]
		public void DockButtonTappedTwiceAroundTheStarCancelsTheBedOnce()
		{
			// Dock button taps at about 13.3 s and 14.8 s. One wake sound and the button's
			// rotation back at 0 show one cancel.
			Play play = Play.Returning("Mainroom", sleep + "drag StarToy/StarTouch PetOnBed 0.5\nwait 0.3\ntap DockButton\nwait 1.5\ntap DockButton\nwait 6\nshow DockButton\nquit");

			Assert.Single(play.All("sound wakeup"));
			Assert.Contains("rotation (0.0, 0.0, 0.0)", play.All("show DockButton")[0]);
		}

		// Started from the Intro, as on a device, so that the room's music is known (the radio hands back to it).
		[Fact]
		public void RadioMakesThePetDanceToAnotherSongOnEachTapUntilTheDockButtonBringsTheRoomMusicBack()
		{
			Play play = Play.Returning("Intro", "wait 9\ntap PlayButton\nwait 6\ndrag RadioItem 600 400\nwait 4\ntap RadioItem/Radio/RadioBody\nwait 2\n" +
				"tap RadioItem/Radio/RadioBody\nwait 2\ntap DockButton\nwait 3\nshow RadioItem\nquit");

			float room = play.When("scene Mainroom");
			// room + 3 skips the run of the slide-in and the landing; the dance starts after the
			// run to the radio.
			Assert.True(room < play.When("anim Pet BlendRun", room + 3f) && play.When("anim Pet BlendRun", room + 3f) < play.When("anim Pet StartDance"));
			List<string> songs = play.All("music song");
			Assert.Equal(3, songs.Count);
			// The third word of "music song ..." is the song. The first two songs differ.
			Assert.NotEqual(songs[0].Split(' ')[2], songs[1].Split(' ')[2]);
			Assert.Equal(3, play.All("sound radioontouch").Count);
			Assert.True(play.When("anim Pet Dance") == play.When("music song"));
			float end = play.When("anim Pet EndDance");
			Assert.True(end > play.When("music song", play.When("music song", play.When("music song"))));
			// Searching from room + 1 skips anything at the scene's start, so the radio's idle and
			// the room music return when the dance ends.
			Assert.Equal(end, play.When("anim RadioModel radioIdle", room + 1f));
			Assert.Equal(end, play.When("music Mainroom", room + 1f));
			Assert.True(play.When("anim Pet BlendWalk", end) > 0f);
			Assert.Contains("position (996.0, -4.0, 12.0)", play.All("show RadioItem")[0]);
		}

		[Fact]
		public void FeatherTicklesHeadBodyAndWeakPointAndThreeSecondsThereRollThePetOver()
		{
			// Each weak-point pass is two 0.5 s moves, so three passes rest the feather there for
			// 3 s.
			Play play = Play.Returning("Mainroom", "wait 4.5\ndrag FeatherItem 600 400\nwait 4\npress FeatherItem\nmove TickleBody 0.5\nmove TickleHead 0.5\n" +
				string.Concat(Enumerable.Repeat("move WeakPoint 0.5\nmove WeakPoint/WeakPointSparkle 0.5\n", 3)) + "wait 1\nrelease\nwait 2\nshow FeatherItem\nquit");

			Assert.True(play.When("anim Pet BlendRun", 5f) < play.When("anim Pet ToTickle"));
			float normal = play.When("anim Pet TickleNormal");
			float weak = play.When("anim Pet WeakPoint");
			Assert.True(normal > 9f && weak > normal && play.When("sound tickled") == normal);
			float roll = play.When("anim Pet RollOverTickle");
			// The roll comes 3 s after the first touch of the weak point.
			Assert.InRange(roll, weak + 3f, weak + 3.1f);
			Assert.True(play.When("sound tickledstart", roll) < play.When("sound tickledend", roll));
			Assert.True(play.When("anim Pet BlendWalk", roll) > roll + 2.9f);
			Assert.Contains("position (997.5, -4.0, 12.0)", play.All("show FeatherItem")[0]);
		}

		// Let go while it rests in the weak point, the feather still rolls the pet over; the ended activity's pending cancel does not end it a second time (one reward).
		[Fact]
		public void FeatherLetGoInTheWeakPointEndsTheActivityOnce()
		{
			Play play = Play.Returning("Mainroom", "wait 4.5\ndrag FeatherItem 600 400\nwait 4\npress FeatherItem\nmove TickleBody 0.5\nmove WeakPoint 0.5\n" +
				"move WeakPoint/WeakPointSparkle 0.5\nwait 1\nrelease\nwait 14\nquit");

			Assert.True(play.When("anim Pet RollOverTickle") > 0f);
			// One activity end adds one reward; the upper bound catches a second.
			Assert.InRange(MoodTests.SavedMoods()["Happiness"], 7.5f, 8.5f);
		}

		// Cancelled before the tickling starts, the feather activity gives the head back its own turning range.
		[Fact]
		public void FeatherCancelledEarlyLeavesTheHeadFreeToTurn()
		{
			// The dock button comes right after the feather is dragged. press 0 300 then holds a
			// finger at the left edge.
			Play play = Play.Returning("Mainroom", "wait 4.5\ndrag FeatherItem 600 400\ntap DockButton\nwait 3\nshow FeatherItem\npress 0 300\nwait 1\nshow Head\nshow Pet\nquit");

			Assert.False(play.Has("anim Pet ToTickle"));
			Assert.Contains("position (997.5, -4.0, 12.0)", play.All("show FeatherItem")[0]);
			string head = play.All("show Head")[0];
			string pet = play.All("show Pet")[0];
			// From "rotation" on, the Head and Pet lines must differ: the head turns on its own.
			Assert.NotEqual(pet.Substring(pet.IndexOf("rotation")), head.Substring(head.IndexOf("rotation")));
		}

		[Fact]
		public void SickPetTakesTheMedicineFromTheSpoonAndIsHealthy()
		{
			Play play = Sick("wait 4.5\ndrag MedicineItem 600 400\nwait 5\ntap MedicineItem\nwait 2\nshow MedicineItem\ndrag Spoon Head\nwait 4\nquit");

			float pour = play.When("sound medicine");
			Assert.True(pour > 10f && play.When("anim BottleModel pourmedicine") == pour);
			Assert.Contains("position (999.0, -4.0, 12.0)", play.All("show MedicineItem")[0]);
			float drink = play.When("anim Pet DrinkMedicine");
			Assert.True(drink > 12f && play.When("sound swallowmedicine") > drink);
			Assert.True(play.When("anim Pet BlendWalk", drink) > drink + 2.4f);
			// prefs.txt lines read "s<tab>key<tab>value". Last takes the newest write, which comes
			// after the "Sick" set up at the start.
			Assert.Contains("s\tpethealthstate\tHealthy", File.ReadAllLines(Path.Combine(Play.data, "prefs.txt")).Last(l => l.Contains("pethealthstate")));
		}

		// A healthy pet shakes its head; the bottle flies back and can be taken (and refused) again.
		[Fact]
		public void HealthyPetRefusesTheMedicine()
		{
			Play play = Play.Returning("Mainroom", "wait 4.5\ndrag MedicineItem 600 400\nwait 2\ndrag MedicineItem 600 400\nwait 3\nshow MedicineItem\nquit");

			Assert.Equal(2, play.All("anim Pet ShakeHead").Count);
			Assert.False(play.Has("anim Pet DrinkMedicine") || play.Has("sound medicine"));
			Assert.Contains("position (999.0, -4.0, 12.0)", play.All("show MedicineItem")[0]);
		}

		[Fact]
		public void CurtainsShadeTheRoomTheLampTogglesTheWindCharmRingsAndTheSnailHides()
		{
			Play play = Play.Returning("Mainroom", "wait 4.5\nshow Walls\ntap CurtainL\nwait 1.5\ntap CurtainR\nwait 1.5\nshow Walls\ntap CurtainL\nwait 1.5\nshow Walls\n" +
				"tap LampSwitch\nwait 0.5\nshow LampLight\ntap LampSwitch\nwait 0.5\nshow LampLight\nshow Head\ntap WindCharmTouch\nwait 1\nshow Head\nwait 1\n" +
				"tap Snail/SnailBody\nwait 5\nquit");

			// The value after "_LightmapBlend" is 0 at first, 1 with both curtains drawn, and 0.5
			// after CurtainL opens again.
			Assert.Equal(new[] { "0", "1", "0.5" }, play.All("show Walls").Select(l => l.Split(' ').SkipWhile(w => w != "_LightmapBlend").ElementAt(1)));
			Assert.Equal(3, play.All("sound movecurtain").Count);
			Assert.True(play.When("sound turnonlight") < play.When("sound turnofflight"));
			Assert.Equal(new[] { "alpha 1", "alpha 0" }, play.All("show LampLight").Select(l => l.Substring(l.IndexOf("alpha"))));
			float ring = play.When("sound dreamcatcher");
			Assert.True(ring > 0f && play.When("anim WindCharmModel windCharmTouch") == ring);
			Assert.InRange(play.When("anim WindCharmModel windCharmIdle", ring), ring + 1.4f, ring + 1.6f);
			List<string> head = play.All("show Head");
			// The head turns between the shows around the wind charm tap.
			Assert.NotEqual(head[0].Substring(head[0].IndexOf("rotation")), head[1].Substring(head[1].IndexOf("rotation")));
			float hide = play.When("anim SnailModel SnailJumpIntoShell");
			Assert.True(hide > ring && play.When("anim SnailModel SnailOutofShell", hide) > hide);
		}

		// Walked to the far edge of the floor (z 15), the wandering pet takes only floor points.
		[Fact]
		public void PetWanderingAtTheFloorsEdgeStaysOnTheFloor()
		{
			string shows = string.Concat(Enumerable.Repeat("wait 2\nshow Pet\n", 10));
			// Each tap at 512 515 is followed by ten shows 2 s apart.
			Play play = Play.Returning("Mainroom", "wait 4\ntap 512 515\n" + shows + "tap 512 515\n" + shows + "quit");

			float[] z = play.All("show Pet").Select(l => Position(l)[2]).ToArray();
			// The pet reaches the edge, z 15, and no show is past it.
			Assert.InRange(z.Max(), 14.9f, 15f);
		}
	}
}
