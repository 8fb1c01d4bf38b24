// The host's part (what Unity's player does): loads a scene by name, runs frames, feeds input commands.
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int seed = 1;
			string scene = null;
			string script = null;
			// Only --seed takes a value; the first other word is the scene and any later one
			// becomes the script, each replacing the last. A trailing --seed with no value is
			// taken as the scene or script.
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--seed" && i + 1 < args.Length)
				{
					seed = int.Parse(args[++i]);
				}
				else if (scene == null)
				{
					scene = args[i];
				}
				else
				{
					script = args[i];
				}
			}
			if (scene == null)
			{
				Console.Error.WriteLine("usage: Player <Scene> [script] [--seed N]");
				return 2;
			}
			string data = Environment.GetEnvironmentVariable("PLAYER_DATA");
			if (string.IsNullOrEmpty(data))
			{
				data = Path.Combine(Path.GetTempPath(), "toto-player");
			}
			Runner runner = new Runner(Console.Out, data, seed);
			// With no script file, commands come from standard input. Main returns the Runner's
			// exit code: 1 for an unknown scene, 0 otherwise.
			using (TextReader input = script == null ? Console.In : new StreamReader(script))
			{
				return runner.Run(scene, input);
			}
		}
	}
}
