// The host's part: the main room (scenes.md §3): come-in (and the first-run egg scene), default activity with the snail, the panda toy.
using UnityEngine;

namespace Player
{
	public static class Mainroom
	{
		private static readonly string[] roomSounds = { "petslidein", "petrollout", "snail", "kissheart" };
		private static readonly string[] petSounds = { "slidein", "outofshell", "hesitatewalk", "rubpanda" };

		public static void Build()
		{
			RoomCore core = RoomCore.Build(RoomType.Mainroom, new Vector3(0f, 3f, -7f), new Vector3(15f, 0f, 0f), roomSounds, petSounds,
				Kit.Clip(PetAnimationNames.slideIdle, 1f, true),
				Kit.Clip(PetAnimationNames.rorateToLand, 1.5f, false, "0.5 OnAnimationEvent PlayOutOfShellSound", "end OnAnimationEvent OnComeInRotateEnd"),
				Kit.Clip("SitInEgg", 1f, true),
				Kit.Clip("BreakEggOut", 2f, false, "end OnAnimationEvent OnBreakEggOutFinish"),
				Kit.Clip(PetAnimationNames.hestitateWalk, 1f, true),
				Kit.Clip("RubPanda", 3f, false, "end OnAnimationEvent OnRubPandaEnd"));

			// Come-in: the pet slides in from the left along the path and lands at the origin (the landing moves it 0.8 to the left).
			GameObject path = Kit.Obj("ComeInPath", core.room);
			LeanTweenPath comeInPath = Kit.Add<LeanTweenPath>(path, "pts", new[]
			{
				Kit.Obj("P0", path, new Vector3(-7f, 0.3f, 1f)).transform, Kit.Obj("P1", path, new Vector3(-5f, 0.3f, 1f)).transform,
				Kit.Obj("P2", path, new Vector3(-2f, 0.2f, 0.5f)).transform, Kit.Obj("P3", path, new Vector3(0.8f, 0f, 0f)).transform
			});
			core.Activity<MainRoomComeInActivity>("ComeIn", null, null, "comeInPath", comeInPath,
				"sliderCameraPos", core.PoseCamera("SliderCamera", new Vector3(-2f, 2.5f, -6f), new Vector3(15f, 15f, 0f)));

			core.DefaultActivity<MainRoomDefaultActivity>(new[] { new MoodDataObj(Moods.Happiness, 0.5f) },
				new Vector3(0f, 1.2f, -4.5f), new Vector3(10f, 0f, 0f), new Vector3(0f, 0f, -2.5f), "snail", Snail(core));

			Panda(core);
			FirstTimePrefab();
		}

		// The snail crawling along the back of the room: root moved on the path, Animator child, touchable body child.
		private static MainRoomSnail Snail(RoomCore core)
		{
			GameObject path = Kit.Obj("SnailPath", core.room);
			LeanTweenPath snailPath = Kit.Add<LeanTweenPath>(path, "pts", new[]
			{
				Kit.Obj("P0", path, new Vector3(-3f, 0f, 3f)).transform, Kit.Obj("P1", path, new Vector3(-1f, 0f, 3.2f)).transform,
				Kit.Obj("P2", path, new Vector3(1f, 0f, 3.2f)).transform, Kit.Obj("P3", path, new Vector3(3f, 0f, 3f)).transform
			});
			GameObject snail = Kit.Obj("Snail", core.room, new Vector3(-3f, 0f, 3f));
			Animator animator = Kit.Obj("SnailModel", snail).AddComponent<Animator>();
			Kit.States(animator, 0, 1f, "SnailWalk", "SnailJumpIntoShell", "SnailOutofShell", "Empty");
			GameObject body = Kit.Obj("SnailBody", snail, new Vector3(0f, 0.1f, 0f));
			body.layer = LayerMask.NameToLayer("NoPetReaction");
			Kit.Touchable(body, new Vector3(0.3f, 0.2f, 0.2f));
			object move = Kit.New(typeof(SnailMoveData), "path", snailPath, "time", 20f, "localRotation", new Vector3(0f, 90f, 0f),
				"revertlocalRotation", new Vector3(0f, -90f, 0f));
			return Kit.Add<MainRoomSnail>(snail, "moveDataList", new[] { move }, "snailRender", Kit.Blank(body));
		}

		// The panda toy "Panda" (tap: the pet runs to it and rubs it) and its activity.
		private static void Panda(RoomCore core)
		{
			GameObject panda = Kit.Obj("Panda", core.room, new Vector3(2.5f, 0f, 1.5f), new Vector3(0f, -90f, 0f));
			panda.layer = LayerMask.NameToLayer("NoPetReaction");
			BoxCollider box = Kit.Box(panda, new Vector3(0.6f, 0.8f, 0.6f));
			box.center = new Vector3(0f, 0.4f, 0f);
			UnityInputDetectorBehaviour detector = panda.AddComponent<UnityInputDetectorBehaviour>();
			Animation animation = panda.AddComponent<Animation>();
			animation.AddClip(Kit.Clip("clickPanda", 0.5f, false), "clickPanda");
			animation.AddClip(Kit.Clip("rubPanda", 3f, false, "1 PlayKissHeart"), "rubPanda");
			animation.AddClip(Kit.Clip("idle", 1f, true), "idle");
			animation.clip = animation.GetClip("idle");
			ParticleSystem hearts = Kit.Obj("KissHeart", panda, new Vector3(0f, 0.8f, 0f)).AddComponent<ParticleSystem>();
			hearts.playOnAwake = false;
			Kit.Add<MainRoomPandaToy>(panda, "kissHeart", hearts);
			Kit.Blank(panda);

			GameObject petPosition = Kit.Obj("PandaPetPosition", core.room, new Vector3(1.7f, 0f, 1.5f), new Vector3(0f, 90f, 0f));
			core.Activity<MainRoomPandaToyActivity>("PandaActivity", new[] { MoodStateType.Sick }, new[] { new MoodDataObj(Moods.Happiness, 1f) },
				"panda", panda.transform, "petWalkToPosition", petPosition.transform, "pandaInputDetector", detector,
				"toyObstacle", panda.AddComponent<NavMeshObstacle>());
		}

		// The first-run scene (Resources "prefab/FirstTimeStartActivity"): the panda brings the egg, taps break it, the pet comes out.
		private static void FirstTimePrefab()
		{
			GameObject root = Kit.Obj("FirstTimeStartActivity");
			SoundManager sounds = Kit.Sounds(Kit.Obj("FirstTimeSounds", root), "egg1", "egg2", "egg3", "egg4", "pandaclimb");

			GameObject cameraParent = Kit.Obj("CameraParent", root, new Vector3(0f, 1.6f, -6f), new Vector3(8f, 0f, 0f));
			Animation cameraAnimation = cameraParent.AddComponent<Animation>();
			cameraAnimation.playAutomatically = false;
			cameraAnimation.clip = Kit.Clip("cameraFirstTime", 4f, false);

			GameObject panda = Kit.Obj("FirstTimePanda", root, new Vector3(1.2f, 0f, 0.5f));
			Animation pandaAnimation = panda.AddComponent<Animation>();
			pandaAnimation.playAutomatically = false;
			pandaAnimation.clip = Kit.Clip("pandaComeIn", 3f, false, "0.8 PlaySound", "2.5 PandaPutEgg");
			Kit.Blank(panda);
			FirstTimeScenePanda scenePanda = Kit.Add<FirstTimeScenePanda>(panda, "soundManager", sounds);

			Material shell = new Material(Shader.Find("Blank"));
			shell.name = "EggShell";
			GameObject egg = Kit.Obj("Egg", root);
			egg.transform.localScale = Vector3.zero;
			BoxCollider eggBox = Kit.Box(egg, new Vector3(0.8f, 1f, 0.8f));
			eggBox.center = new Vector3(0f, 0.5f, 0f);
			egg.AddComponent<UnityInputDetectorBehaviour>();
			Animation eggAnimation = egg.AddComponent<Animation>();
			for (int i = 1; i <= 3; i++)
			{
				eggAnimation.AddClip(Kit.Clip("eggbreak" + i, 0.5f, false), "eggbreak" + i);
			}
			eggAnimation.AddClip(Kit.Clip("eggbreak4", 1.5f, false, "0.3 OnChangePiece", "0.5 PieceFall", "end OnAnimationFinish"), "eggbreak4");
			GameObject animationPiece = Kit.Obj("AnimationPiece", egg);
			Kit.Blank(animationPiece);
			GameObject physicsPiece = Kit.Obj("PhysicsPiece", egg, new Vector3(0f, 0.8f, 0f));
			physicsPiece.AddComponent<Rigidbody>();
			physicsPiece.SetActive(false);
			GameObject[] pieces = { Kit.Obj("Shell1", egg), Kit.Obj("Shell2", egg) };
			foreach (GameObject piece in pieces)
			{
				Kit.Blank(piece).sharedMaterial = shell;
			}
			GameObject fakeEgg = Kit.Obj("FakeEgg", egg);
			FirstTimeSceneEgg sceneEgg = Kit.Add<FirstTimeSceneEgg>(egg, "animationPiece", animationPiece, "physicePiece", physicsPiece,
				"fakeEggRenderer", Kit.Blank(fakeEgg), "eggPieces", pieces, "soundManager", sounds);

			Kit.Add<RoomActivityData>(root);
			Kit.Add<FirstTimeStartActivity>(root, "activityData", root.GetComponent<RoomActivityData>(), "panda", scenePanda, "egg", sceneEgg,
				"cameraAnimation", cameraAnimation, "cameraParent", cameraParent.transform, "eggShellMaterial", shell,
				"headCollider", Kit.Obj("HeadCollider", root).transform, "soundManager", sounds);
			Engine.MakePrefab(root);
			Engine.resources["prefab/FirstTimeStartActivity"] = root;
		}
	}
}
