/*
 * Runs the main room and checks the pet's moods, read back from the prefs file that runs leave in
 * Play.data: how they change over time, how they survive across runs and locales, and what they
 * cause. Play.Again reuses that folder, so a later run sees what an earlier one saved.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class MoodTests
	{
		// The mood values the last run saved (PlayerPrefs "petmoodstate", "Happiness|6.2,Hunger|5.5,Hygiene|6.6,").
		internal static Dictionary<string, float> SavedMoods()
		{
			// The prefs file is only appended to, so the last matching line holds the newest
			// value; Last throws if no run saved any moods.
			string line = File.ReadAllLines(Path.Combine(Play.data, "prefs.txt")).Last(l => l.StartsWith("s\tpetmoodstate\t"));
			// The saved string ends with a comma, so the split leaves an empty last entry that the
			// Length check drops; values are parsed with the invariant culture whatever the
			// current one is.
			return line.Split('\t')[2].Split(',').Where(m => m.Length > 0).Select(m => m.Split('|'))
				.ToDictionary(m => m[0], m => float.Parse(m[1], CultureInfo.InvariantCulture));
		}

		[Fact]
		public void MoodsChangePerMinuteAndAreSavedOnQuit()
		{
			Play.Returning("Mainroom", "wait 60\nquit");
			Dictionary<string, float> moods = SavedMoods();
			// Happiness 6 (normal: -0.3 a minute, the default activity's reward +0.5), hunger 6 (fat: -0.5), hygiene 7 (clean: -0.4).
			Assert.InRange(moods["Happiness"], 6.17f, 6.2f);
			Assert.InRange(moods["Hunger"], 5.5f, 5.54f);
			Assert.InRange(moods["Hygiene"], 6.6f, 6.63f);
		}

		// On a device whose locale writes a decimal comma, the saved moods read back as they were.
		[Fact]
		public void MoodsSavedUnderADecimalCommaLocaleCarryOver()
		{
			CultureInfo device = CultureInfo.CurrentCulture;
			CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			// The finally block restores the device culture even if a run throws, so later tests
			// don't run under the comma culture.
			CultureInfo.CurrentCulture = comma;
			try
			{
				Play.Returning("Mainroom", "wait 30\nquit");
				// This second run reads the moods that the first run wrote under the comma
				// culture.
				Play.Again("Mainroom", "quit");
			}
			finally
			{
				CultureInfo.CurrentCulture = device;
			}
			Assert.InRange(SavedMoods()["Happiness"], 6.08f, 6.11f);
		}

		[Fact]
		public void PandaRewardsMakeThePetEnergetic()
		{
			Play play = Play.Returning("Mainroom", "wait 5\ntap Panda\nwait 6\nshow Pet\ntap Panda\nwait 5\nshow Pet\nwait 40\nquit");
			List<string> shown = play.All("show Pet");
			Assert.Contains("layer Happiness_Normal 1", shown[0]);
			Assert.Contains("layer Happiness_Energetic 1", shown[1]);
			Assert.True(play.When("anim Pet RunAndLick") > play.When("show Pet", 16f));
		}

		[Fact]
		public void MoodsCarryOverToTheNextStart()
		{
			Play.Returning("Mainroom", "wait 5\ntap Panda\nwait 6\ntap Panda\nwait 5\nquit");
			Play play = Play.Again("Mainroom", "wait 5\nshow Pet\nquit");
			Assert.Contains("layer Happiness_Energetic 1", play.All("show Pet")[0]);
		}

		[Fact]
		public void DirtyPetHasFliesAndAnUnhappyOneGetsSick()
		{
			// Saved tags "0" with "i" and the mood string with "s", because the mood string parses
			// as neither an int nor a float.
			Play.Run("Mainroom", "quit").Saved("isfirstrun", "0").Saved("petmoodstate", "Happiness|1.5,Hunger|6,Hygiene|2.5,");
			Play play = Play.Again("Mainroom", "wait 5\nquit");
			Assert.InRange(play.When("sound fly"), 0f, 0.1f);
			Assert.Contains("s\tpethealthstate\tSick", File.ReadAllText(Path.Combine(Play.data, "prefs.txt")));
		}
	}
}
