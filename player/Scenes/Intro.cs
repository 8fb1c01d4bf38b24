// The host's part: the Intro (scenes.md §7): logo, falling title, Toto climbing up, the panda with its egg, the play button.
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Builds the intro scene in code: four cameras of rising depth, a sound manager, the logo, the
	/// falling title, Toto climbing, the panda and the play button. Each animated figure is an
	/// Animator made by Model. Each figure also has a controller on its own camera, which holds
	/// both the figure and that camera. IntroController is added last, on its own object, because
	/// it takes the sound manager, the logo, the three controllers and the play button, all of
	/// which must already exist.
	/// </summary>
	public static class Intro
	{
		public static void Build()
		{
			// every camera has the same pose (the play button is tapped through whichever is on top); only IntroCamera starts enabled
			Camera camera = Cam("IntroCamera", 0f);
			// Only the first camera gets the AudioListener, since Unity expects one listener in a
			// scene.
			camera.gameObject.AddComponent<AudioListener>();
			SoundManager sounds = Kit.Sounds(Kit.Obj("IntroSoundManager"), "logo", "petknocksound", "knockscreen", "hello", "comeout");
			// The intro music is registered under music/Intro with no length argument.
			Engine.resources["music/Intro"] = new AudioClip("Intro");

			GameObject logo = Kit.Obj("Logo", null, new Vector3(0f, 0f, 8f));
			IntroLogo introLogo = Kit.Add<IntroLogo>(logo, "logoSprite", Sprite("LogoSprite", logo), "backgroundSprite", Sprite("LogoBackground", logo));

			// The title starts 2 above centre at z 10. Its 1.5-long Fall clip calls PlayLogoSound
			// at 1.
			Animator title = Model("Title", new Vector3(0f, 2f, 10f), Kit.Clip("Fall", 1.5f, false, "1 PlayLogoSound"));
			Kit.Add<IntroTitle>(title.gameObject, "titleAnimator", title, "soundManager", sounds);
			Camera titleCamera = Cam("TitleCamera", 1f);
			Kit.Add<IntroTitleController>(titleCamera.gameObject, "title", title.GetComponent<IntroTitle>(), "titleCamera", titleCamera);

			// Climb lasts 4 and fires events at 1, 1.3, 1.7, 2.3 and 3.2 before OnClimbed at its
			// end. OnKncokScreen is the handler name as written, and it is used twice.
			Animator toto = Model("Toto", new Vector3(-1.5f, -1f, 10f), Kit.Clip("Climb", 4f, false, "1 StartKnockScreen", "1.3 OnKncokScreen",
				"1.7 OnKncokScreen", "2.3 PlayHelloSound", "3.2 OnComeOut", "end OnClimbed"), Kit.Clip("Excited1", 2f, true), Kit.Clip("Excited2", 2f, true));
			// The body's shared material is the only one given to the material controller.
			Material skin = Kit.Blank(Kit.Obj("TotoBody", toto.gameObject)).sharedMaterial;
			Kit.Add<IntroTotoMaterialController>(toto.gameObject, "affectedMaterials", new[] { skin });
			Kit.Add<IntroToto>(toto.gameObject, "soundManager", sounds, "totoAnimator", toto, "materialController", toto.GetComponent<IntroTotoMaterialController>());
			Camera totoCamera = Cam("TotoCamera", 2f);
			Kit.Add<IntroTotoController>(totoCamera.gameObject, "toto", toto.GetComponent<IntroToto>(), "totoCamera", totoCamera);

			Animator panda = Model("Panda", new Vector3(1.5f, -1f, 10f), Kit.Clip("Idle", 2f, true), Kit.Clip("RubEgg", 2f, false, "end OnRubEggAnimationCompleted"));
			Kit.Add<IntroPanda>(panda.gameObject, "pandaAnimator", panda);
			Camera pandaCamera = Cam("PandaCamera", 3f);
			Kit.Add<IntroPandaController>(pandaCamera.gameObject, "panda", panda.GetComponent<IntroPanda>(), "pandaCamera", pandaCamera);

			GameObject button = Kit.Obj("PlayButton", null, new Vector3(0f, -3f, 10f));
			UnityInputDetectorBehaviour detector = Kit.Touchable(button, new Vector3(2f, 1f, 0.2f));
			IntroPlayButton playButton = Kit.Add<IntroPlayButton>(button, "buttonInputDetector", detector, "buttonCollider", button.GetComponent<Collider>());

			Kit.Add<IntroController>(Kit.Obj("Intro"), "soundManager", sounds, "logo", introLogo, "titleController", titleCamera.GetComponent<IntroTitleController>(),
				"totoController", totoCamera.GetComponent<IntroTotoController>(), "pandaController", pandaCamera.GetComponent<IntroPandaController>(), "playButton", playButton);
		}

		/// <summary>
		/// These cameras keep Unity's default projection and differ only in depth; a higher depth
		/// draws over a lower one.
		/// </summary>
		private static Camera Cam(string name, float depth)
		{
			Camera camera = Kit.Obj(name).AddComponent<Camera>();
			camera.depth = depth;
			return camera;
		}

		private static tk2dSprite Sprite(string name, GameObject parent)
		{
			GameObject go = Kit.Obj(name, parent);
			Kit.Blank(go);
			return go.AddComponent<tk2dSprite>();
		}

		// An object with an Animator of these placeholder states (the first plays at start).
		private static Animator Model(string name, Vector3 position, params AnimationClip[] states)
		{
			// States are added in argument order, each under its clip's name.
			Animator animator = Kit.Obj(name, null, position).AddComponent<Animator>();
			foreach (AnimationClip state in states)
			{
				animator.AddState(state.name, state);
			}
			return animator;
		}
	}
}
