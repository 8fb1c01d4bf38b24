// Test helper: runs a scene through the player with input commands and keeps its output lines.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class Play
	{
		public readonly List<string> lines = new List<string>();
		public int exitCode;

		/// <summary>
		/// All tests in the process share this folder and CurrentCulture, so the assembly attribute
		/// above runs them one at a time.
		/// </summary>
		public static readonly string data = Path.Combine(Path.GetTempPath(), "toto-tests-" + System.Environment.ProcessId);

		// A run on a fresh data folder; the main room then starts with the first-time egg scene.
		public static Play Run(string scene, string script)
		{
			if (Directory.Exists(data))
			{
				// Removing the folder drops every saved pref, so the run is a first run.
				Directory.Delete(data, true);
			}
			return Again(scene, script);
		}

		// A run of a returning player: the first-time scene was seen, the pet slides in.
		public static Play Returning(string scene, string script, int seed = 1)
		{
			// The first run's quit writes the prefs file; the first-run flag is appended after it,
			// so the next run reads it.
			Run(scene, "quit").Saved("isfirstrun", "0");
			return Again(scene, script, seed);
		}

		// A value a run finds in PlayerPrefs (a line of the stand-in's prefs file).
		public Play Saved(string key, string value)
		{
			// The type tag follows the value: "0" gives "i", "6.2" gives "f", and anything else,
			// such as a mood string, gives "s". The invariant culture keeps the tag independent of
			// the current locale.
			File.AppendAllText(Path.Combine(data, "prefs.txt"), (int.TryParse(value, out int _) ? "i" : float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float _) ? "f" : "s") + "\t" + key + "\t" + value + "\n");
			return this;
		}

		// Another run on the same data folder (PlayerPrefs kept).
		public static Play Again(string scene, string script, int seed = 1)
		{
			StringWriter writer = new StringWriter();
			Player.Runner runner = new Player.Runner(writer, data, seed);
			Play play = new Play();
			play.exitCode = runner.Run(scene, new StringReader(script));
			// Carriage returns are trimmed so a CRLF writer gives the same lines; empty lines are
			// dropped.
			play.lines.AddRange(writer.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0));
			return play;
		}

		public bool Has(string text)
		{
			return lines.Any(l => l.Contains(text));
		}

		// The game time of the first line that holds text (after a time, if given); -1 when there is none.
		public float When(string text, float after = -1f)
		{
			foreach (string line in lines)
			{
				float time;
				int space = line.IndexOf(' ');
				// A line counts only if its first word parses as a time. The comparison is
				// strictly later, so passing an earlier hit's time finds the next hit.
				if (space > 0 && float.TryParse(line.Substring(0, space), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out time) && time > after && line.Contains(text))
				{
					return time;
				}
			}
			return -1f;
		}

		// The lines that hold text.
		public List<string> All(string text)
		{
			return lines.Where(l => l.Contains(text)).ToList();
		}
	}
}
