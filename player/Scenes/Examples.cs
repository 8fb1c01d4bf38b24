// The host's part: the maker's SDK example (scenes.md §11): the hub "allexamples", the example scene its button loads,
// and "backbutton", which ExampleLoader adds to every example.
using LorleMex;
using UnityEngine;

namespace Player
{
	public static class Examples
	{
		// Camera, AllExamples + ExampleLoader, one button per example, the hub's music (under the music setting).
		public static void BuildHub()
		{
			Camera camera = Camera("ExamplesCamera");
			camera.gameObject.tag = "MainCamera";
			GameObject examples = Kit.Obj("AllExamples");
			examples.AddComponent<AllExamples>();
			examples.AddComponent<ExampleLoader>();

			GameObject button = Kit.Obj("ExampleButton", null, new Vector3(0f, 0f, 10f));
			Kit.Touchable(button, new Vector3(3f, 1f, 0.2f));
			Kit.Blank(button);
			Kit.Add<ExampleButton>(button).scene = "example";

			AudioClip clip = new AudioClip("examples", 30f);
			Engine.resources["music/examples"] = clip;
			AudioSource music = Kit.Obj("ExamplesMusic").AddComponent<AudioSource>();
			music.clip = clip;
			music.loop = true;
			Kit.Add<AudioVolumeControl>(music.gameObject).isMusic = true;
		}

		// An example: its camera only (the overlay is not loaded here; the back button is added).
		public static void BuildExample()
		{
			Camera("ExampleCamera").gameObject.tag = "MainCamera";
		}

		public static void BuildBackButton()
		{
			GameObject button = Kit.Obj("BackButton");
			button.AddComponent<CsBackButtonListener>();
			button.AddComponent<ExampleBackButton>();
		}

		// An orthographic camera at the origin looking +z, showing 13.3 x 10 units.
		private static Camera Camera(string name)
		{
			Camera camera = Kit.Obj(name).AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 5f;
			return camera;
		}
	}
}
