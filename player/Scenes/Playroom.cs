// The host's part: the play room (scenes.md §6), part one: PlayRoomManager, the bridge, the ball game (the default activity: balls,
// hoop and basket checker, squirrel and its nuts, leaves, pet colliders), the swing and the wind-up mouse in the dock.
// The room is a platform up in the trees: its floor ends in front of the camera, a ball thrown over the edge falls out of view.
using UnityEngine;

namespace Player
{
	public static class Playroom
	{
		private static readonly string[] roomSounds = { "pickball", "throwball1", "ballfall", "ballhittree", "balloutofbasket", "ballpassbasket",
			"squirrelangry", "squirrelhello", "taptree", "swing", "climbswing", "getoffswing", "mouserun", "mouseclock" };
		private static readonly string[] petSounds = { "cheer", "applaud", "pushball", "jumponswing", "jumpoffswing", "swinghappy", "swingscream", "pouncemouse" };

		public static void Build()
		{
			RoomCore core = RoomCore.Build(RoomType.Playroom, new Vector3(0f, 3f, -7f), new Vector3(15f, 0f, 0f), roomSounds, petSounds,
				Kit.Clip("ExcitedLookAtBall", 1f, true),
				Kit.Clip("ScoreHappy", 2f, false, "end OnAnimationEvent OnScoreHappyComplete"),
				Kit.Clip("PushBall", 1.2f, false, "0.5 OnAnimationEvent OnPushBall", "end OnAnimationEvent OnPushComplete"),
				Kit.Clip("SwingJumpOn", 1.2f, false, "end OnAnimationEvent OnSwingJumpOnComplete"),
				Kit.Clip("SwingScreaming", 1.5f, true, "0.2 OnAnimationEvent OnSwingHappyStart"),
				Kit.Clip("SwingJumpOff", 1.6f, false, "end OnAnimationEvent OnSwingJumpOffComplete"),
				Kit.Clip("PounceMouse", 2f, false, "1 OnAnimationEvent OnPounceMouseComplete", "end OnAnimationEvent OnLookForMouseComplete"));

			// the platform: x -8..8, z -2..8, top at y 0
			GameObject floor = GameObject.Find("Floor");
			floor.transform.position = new Vector3(0f, -0.5f, 3f);
			floor.GetComponent<BoxCollider>().size = new Vector3(16f, 1f, 10f);

			PlayRoomBridge bridge = Bridge(core);
			Kit.Add<PlayRoomManager>(Kit.Obj("PlayRoomManager", core.room), "firstActivity", bridge);

			PlayRoomSwingController swing = Swing(core);
			core.SetDefault(BallGame(core, swing));
			Mouse(core);
		}

		// The bridge on the left: the pet starts on it and runs into the room.
		private static PlayRoomBridge Bridge(RoomCore core)
		{
			GameObject model = Kit.Obj("BridgeModel", core.room, new Vector3(-6.5f, 0f, 2f));
			Animator animator = model.AddComponent<Animator>();
			Kit.States(animator, 0, 1.5f, "BridgeIdle", "BridgeShakes");
			animator.SetDefaultState("BridgeIdle");
			return core.Activity<PlayRoomBridge>("Bridge", null, null, "bridgeAnimator", animator, "bridgeObstacle", model.AddComponent<NavMeshObstacle>(),
				"enterPoint", Kit.Obj("BridgeEnter", core.room, new Vector3(-7.5f, 0f, 2f), new Vector3(0f, 90f, 0f)).transform,
				"exitPoint", Kit.Obj("BridgeExit", core.room, new Vector3(-1.5f, 0f, 1.5f)).transform);
		}

		// The ball game (the room's default activity): the pet wanders, balls are dragged (over a plane 1 unit above the floor) and thrown
		// at the hoop, at the squirrel or anywhere; the squirrel dodges and brings lost balls back.
		private static PlayingBallActivity BallGame(RoomCore core, PlayRoomSwingController swing)
		{
			GameObject dragPlane = Kit.Obj("BallDragPlane", core.room, new Vector3(0f, 1f, 0f));
			dragPlane.layer = LayerMask.NameToLayer("DragCollider");
			Kit.Box(dragPlane, new Vector3(60f, 0.02f, 60f), true).enabled = false;

			GameObject balls = Kit.Obj("Balls", core.room);
			PlayRoomBall[] ballList = { Ball(balls, "Ball1", new Vector3(1f, 0.2f, 1f), dragPlane), Ball(balls, "Ball2", new Vector3(-1.5f, 0.2f, 4f), dragPlane) };

			// the hoop at the back left: its rim (PlayRoomBasket) between the checker's upper and lower triggers
			GameObject hoop = Kit.Obj("Hoop", core.room, new Vector3(-2.5f, 1.5f, 5.5f));
			Kit.Box(hoop, new Vector3(0.6f, 0.1f, 0.6f), true);
			Animation hoopAnimation = hoop.AddComponent<Animation>();
			hoopAnimation.playAutomatically = false;
			hoopAnimation.AddClip(Kit.Clip("bBHoop", 0.5f, false), "bBHoop");
			Kit.Add<PlayRoomBasket>(hoop, "basketAnimation", hoopAnimation);
			Kit.Blank(hoop);
			GameObject checker = Kit.Obj("BasketChecker", hoop);
			PlayRoomBasketChecker basketChecker = Kit.Add<PlayRoomBasketChecker>(checker,
				"upperTrigger", BasketTrigger(checker, "BasketUpper", 0.3f), "lowerTrigger", BasketTrigger(checker, "BasketLower", -0.5f));

			// the tree at the back right: trunk (Ground + TreeCollider), leaves, the squirrel on a branch
			GameObject tree = Kit.Obj("Tree", core.room, new Vector3(4.2f, 0f, 6.5f));
			GameObject trunk = Kit.Obj("Trunk", tree, new Vector3(0f, 1.5f, 0f));
			trunk.layer = LayerMask.NameToLayer("Ground");
			Kit.Box(trunk, new Vector3(0.6f, 3f, 0.6f));
			trunk.AddComponent<TreeCollider>();
			GameObject leaves = Kit.Obj("Leaves", tree, new Vector3(0f, 3.2f, 0f));
			Animator leafAnimator = leaves.AddComponent<Animator>();
			Kit.States(leafAnimator, 0, 1f, "LeafIdle", "LeafTap");
			leafAnimator.SetDefaultState("LeafIdle");
			Kit.Add<PlayRoomLeaf>(leaves, "leafAnimator", leafAnimator, "leafInputDetectors", new[]
			{
				Kit.Touchable(Kit.Obj("LeafLeft", leaves, new Vector3(-0.6f, 0f, 0f)), new Vector3(0.8f, 0.6f, 0.6f)),
				Kit.Touchable(Kit.Obj("LeafRight", leaves, new Vector3(0.6f, 0.1f, 0f)), new Vector3(0.8f, 0.6f, 0.6f))
			});

			GameObject squirrelTarget = Kit.Obj("SquirrelTarget", core.room, new Vector3(3.4f, 1.4f, 5.8f));
			PlayRoomNutPool nutPool = Kit.Add<PlayRoomNutPool>(Kit.Obj("NutPool", core.room), "nutPrefab", NutPrefab());

			GameObject activity = Kit.Obj("BallActivity", core.room);
			GameObject squirrelObject = Kit.Obj("Squirrel", core.room, new Vector3(3.4f, 1.2f, 5.8f), new Vector3(0f, 180f, 0f));
			Animator squirrelAnimator = squirrelObject.AddComponent<Animator>();
			Kit.States(squirrelAnimator, 0, 1f, "Idle", "LookAround", "ReactWithToto01", "ReactWithToto02");
			squirrelAnimator.SetDefaultState("Idle");
			foreach (string name in new[] { "BeingTapped01", "BeingTapped02" })
			{
				squirrelAnimator.AddState(name, Kit.Clip(name, 1f, false, "0.2 PlayHelloSound"));
			}
			squirrelAnimator.AddState("Dodge", Kit.Clip("Dodge", 0.8f, false, "0.1 PlayAngrySound", "end OnDodgeComplete"));
			squirrelAnimator.AddState("JumpBack", Kit.Clip("JumpBack", 0.8f, false, "end OnThrowAnimationComplete"));
			squirrelAnimator.AddState("ThrowBallBack", Kit.Clip("ThrowBallBack", 1.8f, false, "0.3 OnTakeBall", "1.2 OnTakeBallAnimationComplete", "end OnThrowAnimationComplete"));
			squirrelAnimator.AddState("TakeOutNut", Kit.Clip("TakeOutNut", 1f, false, "0.5 GetNut", "end StartIdleState"));
			GameObject squirrelBody = Kit.Obj("SquirrelBody", squirrelObject, new Vector3(0f, 0.2f, 0f));
			UnityInputDetectorBehaviour squirrelInput = Kit.Touchable(squirrelBody, new Vector3(0.4f, 0.5f, 0.4f));
			Kit.Blank(squirrelBody);
			PlayRoomSquirrel squirrel = Kit.Add<PlayRoomSquirrel>(squirrelObject, "squirrelAnimator", squirrelAnimator, "nutPool", nutPool,
				"throwBallTarget", Kit.Obj("SquirrelThrowTarget", core.room, new Vector3(1f, 0.2f, 2.5f)).transform,
				"handsAttachPoint", Kit.Obj("SquirrelHands", squirrelObject, new Vector3(0f, 0.3f, 0.2f)).transform,
				"inputDetector", squirrelInput, "swing", swing);

			// the pet's tap colliders, attached to its head and body while the ball game runs
			GameObject petColliders = Kit.Obj("PetColliders", core.room);
			PlayRoomPetCollider petCollider = Kit.Add<PlayRoomPetCollider>(petColliders,
				"headCollider", PetCollider(petColliders, "PetHeadCollider", new Vector3(0.35f, 0.35f, 0.35f)),
				"bodyCollider", PetCollider(petColliders, "PetBodyCollider", new Vector3(0.45f, 0.4f, 0.6f)));

			GameObject randomAnimations = Kit.Obj("RandomAnimations", activity);
			foreach (MoodStateType mood in new[] { MoodStateType.Sick, MoodStateType.Happiness_Sick, MoodStateType.Happiness_Tired, MoodStateType.Happiness_Normal, MoodStateType.Happiness_Energetic })
			{
				Kit.Add<MoodRandomAnimations>(randomAnimations, "name", mood, "animationList", PetBuilder.RandomIdles(mood));
			}

			RoomActivityData data = core.Data(activity, null, new MoodDataObj(Moods.Happiness, 0.5f));
			PlayingBallActivity game = Kit.Add<PlayingBallActivity>(activity, "activityData", data, "randomAnimationNode", randomAnimations.transform,
				"squirrel", squirrel, "balls", ballList, "hoopTarget", hoop.transform, "squirrelTarget", squirrelTarget.transform,
				"partitioningPlaneReference", Kit.Obj("PartitioningPlane", activity, new Vector3(0f, 0f, 3f)).transform,
				"standingDistanceToPushBall", 0.5f, "walkingDistance", 2.5f, "basketChecker", basketChecker, "petCollider", petCollider);
			Kit.Set(squirrel, "playingBallActivity", game);
			return game;
		}

		// A ball: PlayRoomBall, its throw, Drag over the drag plane, a falling body, a touchable sphere, a renderer that fades.
		private static PlayRoomBall Ball(GameObject balls, string name, Vector3 position, GameObject dragPlane)
		{
			GameObject ball = Kit.Obj(name, balls, position);
			ball.AddComponent<SphereCollider>().radius = 0.2f;
			ball.AddComponent<UnityInputDetectorBehaviour>();
			Kit.Add<Rigidbody>(ball, "drag", 1.5f);
			Kit.Add<PlayRoomThrowAbility>(ball, "speedOnXZ", 4f);
			Kit.Add<Drag>(ball, "colliders", new[] { dragPlane.GetComponent<BoxCollider>() });
			return Kit.Add<PlayRoomBall>(ball, "targetRenderer", Kit.Blank(Kit.Obj(name + "Model", ball)));
		}

		private static PlayRoomBasketTrigger BasketTrigger(GameObject checker, string name, float height)
		{
			GameObject go = Kit.Obj(name, checker, new Vector3(0f, height, 0f));
			Kit.Box(go, new Vector3(0.6f, 0.2f, 0.6f), true);
			return go.AddComponent<PlayRoomBasketTrigger>();
		}

		private static UnityInputDetectorBehaviour PetCollider(GameObject parent, string name, Vector3 size)
		{
			UnityInputDetectorBehaviour detector = Kit.Touchable(Kit.Obj(name, parent), size);
			detector.collider.enabled = false;
			return detector;
		}

		// The nut template of the squirrel's pool (PlayRoomNut, a falling body, a collider, its renderer).
		private static GameObject NutPrefab()
		{
			GameObject nut = Kit.Obj("Nut");
			nut.AddComponent<SphereCollider>().radius = 0.05f;
			nut.AddComponent<Rigidbody>();
			Kit.Add<PlayRoomNut>(nut, "nutRenderer", Kit.Blank(Kit.Obj("NutModel", nut)));
			Engine.MakePrefab(nut);
			return nut;
		}

		// The swing on the right, before the tree: tapping its seat starts the activity; the controller sits on the swing's Animator.
		private static PlayRoomSwingController Swing(RoomCore core)
		{
			GameObject frame = Kit.Obj("SwingFrame", core.room, new Vector3(3.2f, 0f, 3f));
			GameObject swingObject = Kit.Obj("SwingModel", frame, new Vector3(0f, 2f, 0f));
			Animator animator = swingObject.AddComponent<Animator>();
			animator.AddState("SwingEmpty", Kit.Clip("SwingEmpty", 1f, true));
			animator.AddState("Swing", Kit.Clip("Swing", 2f, true, "0 OnSwingStart", "1 OnSwingMiddle", "end OnSwingComplete"));
			animator.AddState("SwingEnd", Kit.Clip("SwingEnd", 1f, false, "end OnSwingEndComplete"));
			animator.SetDefaultState("SwingEmpty");
			PlayRoomSwingController controller = Kit.Add<PlayRoomSwingController>(swingObject, "swingAnimator", animator);

			GameObject seat = Kit.Obj("SwingSeat", swingObject, new Vector3(0f, -1.4f, 0f));
			UnityInputDetectorBehaviour seatInput = Kit.Touchable(seat, new Vector3(0.9f, 0.2f, 0.5f));
			Kit.Blank(seat);
			GameObject jumpOffPath = Kit.Obj("SwingJumpOffPath", core.room);
			LeanTweenPath path = Kit.Add<LeanTweenPath>(jumpOffPath, "pts", new[]
			{
				Kit.Obj("P0", jumpOffPath, new Vector3(3.2f, 0.2f, 2.4f)).transform, Kit.Obj("P1", jumpOffPath, new Vector3(3.1f, 0.8f, 1.9f)).transform,
				Kit.Obj("P2", jumpOffPath, new Vector3(3f, 0.6f, 1.4f)).transform, Kit.Obj("P3", jumpOffPath, new Vector3(2.9f, 0f, 1.2f)).transform
			});
			core.Activity<PlayRoomSwing>("Swing", new[] { MoodStateType.Sick, MoodStateType.Happiness_Sick }, null,
				"swingCamera", core.PoseCamera("SwingCamera", new Vector3(3.2f, 1.8f, -2f), new Vector3(10f, 0f, 0f)),
				"swingInputDetector", seatInput, "swingObstacle", frame.AddComponent<NavMeshObstacle>(), "swingController", controller,
				"swingPositionEnter", Kit.Obj("SwingEnter", core.room, new Vector3(3.2f, 0f, 2.2f)).transform,
				"swingPositionJumpOn", Kit.Obj("SwingJumpOn", core.room, new Vector3(3.2f, 0.2f, 2.4f), new Vector3(0f, 180f, 0f)).transform,
				"swingPositionSitIn", Kit.Obj("SwingSitIn", seat, new Vector3(0f, 0.1f, 0f), new Vector3(0f, 180f, 0f)).transform,
				"swingJumpOffpath", path);
			return controller;
		}

		// The wind-up mouse: a dock item (leftmost slot) with its clockwork key; let go in the room, it flies to the winding point,
		// is wound up by dragging round the key, then runs its waypoints while the pet chases it.
		private static void Mouse(RoomCore core)
		{
			Transform panel = core.dock.transform.Find("DockPanel");
			GameObject mouse = Kit.Obj("MouseItem", panel.gameObject, new Vector3(-4.5f, 0f, -0.5f));
			Kit.Box(mouse, new Vector3(0.5f, 0.3f, 0.7f)).center = new Vector3(0f, 0.15f, 0f);
			UnityInputDetectorBehaviour input = mouse.AddComponent<UnityInputDetectorBehaviour>();
			mouse.AddComponent<Drag>();
			Kit.Add<DockItem>(mouse, "inputDetector", input);
			Kit.Add<NavMeshAgent>(mouse, "speed", 3f);
			GameObject model = Kit.Obj("MouseModel", mouse);
			Kit.Blank(model);
			Animation animation = model.AddComponent<Animation>();
			animation.playAutomatically = false;
			animation.AddClip(Kit.Clip("mouseUnwind", 0.5f, true), "mouseUnwind");
			GameObject head = Kit.Obj("MouseHead", mouse, new Vector3(0f, 0.15f, 0.25f));
			Kit.Box(head, new Vector3(0.2f, 0.2f, 0.15f));
			head.AddComponent<TouchPoint>();

			// the key on the mouse's back, wider than the body: seen from above, a touch on the mouse hits it first
			GameObject clockwork = Kit.Obj("Clockwork", mouse, new Vector3(0f, 0.35f, 0f));
			Kit.Box(clockwork, new Vector3(1f, 0.05f, 1f));
			clockwork.AddComponent<PlayRoomDragRotate>();
			PlayRoomClockwork key = clockwork.AddComponent<PlayRoomClockwork>();
			Kit.Blank(clockwork);

			PlayRoomMouse playRoomMouse = Kit.Add<PlayRoomMouse>(mouse, "targetAnimation", animation, "clockwork", key,
				"chasingTarget", Kit.Obj("MouseChasingTarget", mouse, new Vector3(0f, 0f, -0.3f)).transform,
				"lookingAtTarget", Kit.Obj("MouseLookingTarget", mouse, new Vector3(0f, 0.1f, 0.3f)).transform,
				"runningTimeArray", new[] { 5f });

			GameObject points = Kit.Obj("MousePoints", core.room);
			Transform[] sequence =
			{
				Kit.Obj("M0", points, new Vector3(-2f, 0f, 1f)).transform, Kit.Obj("M1", points, new Vector3(2f, 0f, 1f)).transform,
				Kit.Obj("M2", points, new Vector3(2f, 0f, 4f)).transform, Kit.Obj("M3", points, new Vector3(-2f, 0f, 4f)).transform
			};
			PlayRoomMouseRunningRandomPosition generator = Kit.Add<PlayRoomMouseRunningRandomPosition>(points, "moveSequence", sequence);

			core.Activity<PlayRoomMouseActivity>("MouseActivity", new[] { MoodStateType.Sick, MoodStateType.Happiness_Sick, MoodStateType.Happiness_Tired }, null,
				"mouse", playRoomMouse, "mouseRandomPositionGenerater", generator,
				"windingUpTarget", Kit.Obj("MouseWindingUp", core.room, new Vector3(0f, 0.6f, -1.5f)).transform,
				"runningStartTarget", Kit.Obj("MouseRunningStart", core.room, new Vector3(-1f, 0f, 0.5f)).transform,
				"totoIdlePos", new Vector3(1.2f, 0f, -0.8f));
		}
	}
}
