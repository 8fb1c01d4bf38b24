// Test helper: runs a scene through the player with input commands and keeps its output lines.
using System.Collections.Generic;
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

		public static Play Run(string scene, string script, bool keepPrefs = false)
		{
			string data = Path.Combine(Path.GetTempPath(), "toto-tests");
			if (!keepPrefs && Directory.Exists(data))
			{
				Directory.Delete(data, true);
			}
			StringWriter writer = new StringWriter();
			Player.Runner runner = new Player.Runner(writer, data, 1);
			Play play = new Play();
			play.exitCode = runner.Run(scene, new StringReader(script));
			play.lines.AddRange(writer.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0));
			return play;
		}

		public bool Has(string text)
		{
			return lines.Any(l => l.Contains(text));
		}
	}
}
