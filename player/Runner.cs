// The host's part: runs the frame loop and turns input commands into touches and keys (design.md, "The player").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public class Runner
	{
		/// <summary>
		/// Lines written straight to this writer (data path, unknown scene, unknown command) carry
		/// no time prefix, unlike those passed through the Engine.output set in the constructor.
		/// </summary>
		private readonly TextWriter output;
		/// <summary>
		/// Whether a finger is down. While false, Touch reports an empty touch list instead of a
		/// touch.
		/// </summary>
		private bool touching;
		/// <summary>
		/// Last position reported for the finger. Move interpolates from it, and each touch's delta
		/// is measured against it before it is updated.
		/// </summary>
		private Vector2 touchPoint;

		public Runner(TextWriter output, string dataPath, int seed)
		{
			this.output = output;
			Engine.Reset();
			ResetGameStatics();
			Engine.dataPath = dataPath;
			Directory.CreateDirectory(dataPath);
			Engine.Seed(seed);
			// Each engine line is prefixed with the game time to two decimals in invariant
			// culture. At Time.time 1.5, "quit" is written as "1.50 quit".
			Engine.output = line => output.WriteLine(Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " " + line);
			Scenes.Register();
		}

		// The game's static fields as a new process starts (taken once, before any scene runs).
		private static List<KeyValuePair<FieldInfo, object>> firstStatics;

		// A Runner is a new start of the app (a new process on a device): the game's static fields (singletons such as
		// SavingManager and PetStateManager, static events, counters) get their first values again.
		private static void ResetGameStatics()
		{
			// The snapshot is taken only by the first Runner in the process; every later Runner
			// only restores from it.
			if (firstStatics == null)
			{
				firstStatics = new List<KeyValuePair<FieldInfo, object>>();
				// Types with open generic parameters are skipped, since their static fields cannot
				// be read without type arguments.
				foreach (Type type in typeof(RoomActivity).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
				{
					// The static constructor runs before reading, so the recorded values are the
					// initialized ones rather than the field defaults.
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					// Constants and readonly fields are left out, so only fields that can be
					// assigned are recorded and set back.
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
					{
						firstStatics.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
					}
				}
			}
			foreach (KeyValuePair<FieldInfo, object> first in firstStatics)
			{
				System.Collections.ICollection collection = first.Value as System.Collections.ICollection;
				// A non-array collection that was empty at first gets a fresh instance of its own
				// type, which needs a parameterless constructor; this makes a list filled in an
				// earlier run start empty again. Every other value, including a non-empty
				// collection or an array, is set back as the recorded object itself.
				first.Key.SetValue(null, collection != null && collection.Count == 0 && !(collection is Array) ? Activator.CreateInstance(collection.GetType()) : first.Value);
			}
		}

		public int Run(string scene, TextReader commands)
		{
			// For an unknown scene nothing is loaded and no command is read; the known names are
			// listed and 1 is returned.
			if (!Engine.scenes.ContainsKey(scene))
			{
				output.WriteLine("unknown scene " + scene + " (known: " + string.Join(", ", Engine.scenes.Keys) + ")");
				return 1;
			}
			output.WriteLine("data " + Engine.dataPath);
			// One frame runs after the load, before the first command is read.
			Application.LoadLevel(scene);
			Frame();
			string line;
			while ((line = commands.ReadLine()) != null)
			{
				// A '#' starts a comment anywhere on a line, and the null separator splits on any
				// whitespace. "tap 10 20  # centre" gives ["tap", "10", "20"]; a blank or
				// comment-only line is skipped.
				int hash = line.IndexOf('#');
				string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
				{
					continue;
				}
				// Both "quit" and the end of input lead to Engine.Quit, the printed "quit" and a
				// return of 0; any words after "quit" are ignored.
				if (words[0] == "quit")
				{
					break;
				}
				Execute(words);
			}
			Engine.Quit();
			Engine.Print("quit");
			return 0;
		}

		// A command that cannot be carried out (a missing or unreadable argument, an unknown object): reported, and the run goes on.
		private class CommandError : Exception
		{
			public CommandError(string message) : base(message)
			{
			}
		}

		/// <summary>
		/// Only CommandError is caught and printed, so the run goes on. Any other exception leaves
		/// Run.
		/// </summary>
		public void Execute(string[] words)
		{
			try
			{
				Command(words);
			}
			catch (CommandError error)
			{
				Engine.Print("error " + error.Message);
			}
		}

		private void Command(string[] words)
		{
			// Index of the next unread word. Point advances it past the words it consumes, so
			// "drag" can read two points and then an optional duration.
			int next = 1;
			switch (words[0])
			{
				case "wait":
					Wait(Number(Word(words, 1)));
					break;
				case "tap":
					Press(Point(words, ref next));
					Release();
					break;
				case "press":
					Press(Point(words, ref next));
					break;
				case "move":
					// Without a duration, move uses 0 seconds, which Move still turns into one
					// frame.
					Move(Point(words, ref next), words.Length > next ? Number(words[next]) : 0f);
					break;
				case "release":
					Release();
					break;
				case "drag":
					Vector2 from = Point(words, ref next);
					Vector2 to = Point(words, ref next);
					Press(from);
					// A drag without a duration takes 0.5 s. At a 0.02 s frame step that is 25
					// frames of movement, with one frame for the press and one for the release.
					Move(to, words.Length > next ? Number(words[next]) : 0.5f);
					Release();
					break;
				case "pause":
					// Pause and resume are sent back to back, with no frame between them.
					Engine.ApplicationPause(true);
					Engine.ApplicationPause(false);
					break;
				case "key":
					// key always sends Escape: held for one frame and released on the next, two
					// frames in all.
					Input.SetKey(KeyCode.Escape, true);
					Frame();
					Input.SetKey(KeyCode.Escape, false);
					Frame();
					break;
				case "show":
					Show(Word(words, 1));
					break;
				case "colour":
					Colour(Word(words, 1));
					break;
				case "load":
					Application.LoadLevel(Word(words, 1));
					Frame();
					break;
				default:
					output.WriteLine("unknown command " + words[0]);
					break;
			}
		}

		private static string Word(string[] words, int index)
		{
			if (index >= words.Length)
			{
				// The message depends only on the command name: "wait" asks for seconds, every
				// other command for an object or a point.
				throw new CommandError(words[0] + " needs " + (words[0] == "wait" ? "a number of seconds" : "an object or a point"));
			}
			return words[index];
		}

		private static float Number(string word)
		{
			float number;
			// Parsing uses invariant culture, so "0.5" reads the same in any locale. Exponents are
			// also accepted.
			if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				throw new CommandError("not a number: " + word);
			}
			return number;
		}

		// A value as show prints it: at most two decimals.
		private static string Format(float value)
		{
			// For example, 1.5 gives "1.5", 2 gives "2" and 0.333 gives "0.33".
			return value.ToString("0.##", CultureInfo.InvariantCulture);
		}

		private void Frame()
		{
			Engine.Step();
		}

		private void Wait(float seconds)
		{
			// The count is rounded. One second at a 0.02 s step gives 50 frames, while less than
			// half a step gives none. Each frame repeats a Stationary touch at the current point,
			// or an empty list when no finger is down.
			int frames = Mathf.RoundToInt(seconds / Engine.frameStep);
			for (int i = 0; i < frames; i++)
			{
				Touch(TouchPhase.Stationary, touchPoint);
				Frame();
			}
		}

		private void Touch(TouchPhase phase, Vector2 point)
		{
			if (!touching)
			{
				Input.SetTouches(new UnityEngine.Touch[0]);
				return;
			}
			// The finger id is 0. The delta is taken before touchPoint is updated, so a Stationary
			// touch at the same point has a zero delta.
			Input.SetTouches(new[] { new UnityEngine.Touch(0, point, point - touchPoint, phase) });
			touchPoint = point;
		}

		private void Press(Vector2 point)
		{
			touching = true;
			touchPoint = point;
			// touchPoint is set just above, so the Began touch has a zero delta.
			Touch(TouchPhase.Began, point);
			Frame();
		}

		private void Move(Vector2 to, float seconds)
		{
			// At least one frame is used. Step i lands at i/frames of the way, so the last frame
			// is exactly on the target: two frames from (0,0) to (10,0) report (5,0) and then
			// (10,0).
			int frames = Math.Max(1, Mathf.RoundToInt(seconds / Engine.frameStep));
			Vector2 from = touchPoint;
			for (int i = 1; i <= frames; i++)
			{
				Touch(TouchPhase.Moved, Vector2.Lerp(from, to, (float)i / frames));
				Frame();
			}
		}

		private void Release()
		{
			// The Ended touch is seen for one frame. After that, touching is cleared and an empty
			// touch list is set for the frames that follow.
			Touch(TouchPhase.Ended, touchPoint);
			Frame();
			touching = false;
			Touch(TouchPhase.Ended, touchPoint);
		}

		private Vector2 Point(string[] words, ref int next)
		{
			float x;
			// If the first word is a number, two numbers are read as a screen x and y, as in "tap
			// 100 200"; otherwise it is an object path, as in "tap BathRoom/Frog". "tap 100" alone
			// fails in Word, and a y that is not a number fails in Number.
			if (float.TryParse(Word(words, next), NumberStyles.Float, CultureInfo.InvariantCulture, out x))
			{
				next += 2;
				return new Vector2(x, Number(Word(words, next - 1)));
			}
			GameObject target = Find(words[next++]);
			// The first enabled collider with a nonzero size, on the object or its children, is
			// preferred, then any collider. With none at all, the object's position is used.
			Collider collider = target.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.enabled && c.bounds.size != Vector3.zero) ?? target.GetComponentInChildren<Collider>();
			Vector3 centre = collider != null ? collider.bounds.center : target.transform.position;
			// Cameras are tried from the highest depth down. The first one that has the point in
			// front of it (z > 0) and inside its viewport gives the screen point, and the screen z
			// is dropped in the conversion to Vector2.
			foreach (Camera camera in Engine.Live<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).OrderByDescending(c => c.depth))
			{
				Vector3 viewport = camera.WorldToViewportPoint(centre);
				if (viewport.z > 0f && viewport.x >= 0f && viewport.x <= 1f && viewport.y >= 0f && viewport.y <= 1f)
				{
					return camera.WorldToScreenPoint(centre);
				}
			}
			throw new CommandError("no camera sees " + words[next - 1]);
		}

		public static GameObject Find(string path)
		{
			// Path parts are matched from the last one up through the parents, so "A/B" matches
			// any B whose parent is named A, wherever A sits. The first match in Engine.Live order
			// wins.
			string[] parts = path.Split('/');
			foreach (Transform t in Engine.Live<Transform>())
			{
				Transform at = t;
				int i = parts.Length - 1;
				while (i >= 0 && at != null && at.name == parts[i])
				{
					at = at.parent;
					i--;
				}
				if (i < 0)
				{
					return t.gameObject;
				}
			}
			throw new CommandError("no object " + path);
		}

		// The colours an object's renderer shows: its material's, and a skinned mesh's vertex colours (each run once, in vertex order).
		private void Colour(string path)
		{
			// Only a Renderer on the object itself counts, not on its children.
			Renderer renderer = Find(path).GetComponent<Renderer>();
			if (renderer == null || renderer.sharedMaterial == null)
			{
				throw new CommandError(path + " shows no colour");
			}
			// The material colour is printed as a Color32, with components from 0 to 255.
			string text = "colour " + path + " " + (Color32)renderer.sharedMaterial.color;
			SkinnedMeshRenderer skinned = renderer as SkinnedMeshRenderer;
			if (skinned != null && skinned.sharedMesh != null && skinned.sharedMesh.colors.Length > 0)
			{
				text += " vertices";
				Color32[] colours = skinned.sharedMesh.colors32;
				for (int i = 0; i < colours.Length; i++)
				{
					// A colour is printed only when it differs from the one before it, so vertex
					// colours red, red, blue, red print as red blue red.
					text += i == 0 || !colours[i].Equals(colours[i - 1]) ? " " + colours[i] : "";
				}
			}
			Engine.Print(text);
		}

		private void Show(string path)
		{
			GameObject target = Find(path);
			string state = "";
			Animator animator = target.GetComponent<Animator>();
			if (animator != null)
			{
				// The base layer's state is always printed. Each other layer is printed, with its
				// weight, only while that weight is above zero.
				state = " anim " + animator.CurrentState();
				for (int layer = 1; layer < animator.layerCount; layer++)
				{
					state += animator.GetLayerWeight(layer) > 0f ? " layer " + animator.CurrentState(layer) + " " + Format(animator.GetLayerWeight(layer)) : "";
				}
			}
			Animation legacy = target.GetComponent<Animation>();
			if (legacy != null)
			{
				foreach (AnimationState clip in legacy)
				{
					// Only the enabled legacy clips are listed.
					state += clip.enabled ? " animation " + clip.name : "";
				}
			}
			// what the player sees of it: its text (also a 2D Toolkit one), its particles playing (emission rate), a renderer turned off, its material's values, colour alpha (when set) and texture size, its scale when not 1, its sound
			TextMesh text = target.GetComponent<TextMesh>();
			tk2dMultiFontTextMesh multiFontText = target.GetComponent<tk2dMultiFontTextMesh>();
			tk2dTextMesh tk2dText = target.GetComponent<tk2dTextMesh>();
			// Only the first text found is printed, checked in this order: TextMesh, multi-font
			// text, then tk2d text.
			string look = text != null ? " text " + text.text : multiFontText != null ? " text " + multiFontText.text : tk2dText != null ? " text " + tk2dText.text : "";
			ParticleSystem particles = target.GetComponent<ParticleSystem>();
			// A playing system prints its emission rate, and a stopped one prints "particles off".
			look += particles == null ? "" : particles.isPlaying ? " particles " + Format(particles.emissionRate) : " particles off";
			Renderer renderer = target.GetComponent<Renderer>();
			look += renderer != null && !renderer.enabled ? " renderer off" : "";
			if (renderer != null && renderer.sharedMaterial != null)
			{
				// Each float value the material holds is printed as name then value, in dictionary
				// order.
				foreach (KeyValuePair<string, float> value in (Dictionary<string, float>)Kit.Get(renderer.sharedMaterial, "floats"))
				{
					look += " " + value.Key + " " + Format(value.Value);
				}
				Dictionary<string, Color> colors = (Dictionary<string, Color>)Kit.Get(renderer.sharedMaterial, "colors");
				// Alpha is printed only when the material has a "_Color" entry.
				look += colors.ContainsKey("_Color") ? " alpha " + Format(colors["_Color"].a) : "";
				Texture texture = renderer.sharedMaterial.mainTexture;
				look += texture != null ? " texture " + texture.width + "x" + texture.height : "";
			}
			if (target.transform.localScale != Vector3.one)
			{
				look += " scale " + target.transform.localScale;
			}
			AudioSource source = target.GetComponent<AudioSource>();
			if (source != null)
			{
				look += " audio " + (source.clip != null ? source.clip.name : "none") + (source.isPlaying ? " playing" : "") + " volume " + Format(source.volume);
			}
			// The order of a show line is fixed: active, position, animator and legacy states,
			// rotation, then the look values.
			Engine.Print("show " + path + " active " + target.activeInHierarchy + " position " + target.transform.position + state + " rotation " + target.transform.eulerAngles + look);
		}
	}
}
