// The host's part: the play room (scenes.md §6): PlayRoomManager, the bridge, the ball game (the default activity: balls,
// hoop and basket checker, squirrel and its nuts, leaves, pet colliders), the swing, and in the dock the wind-up mouse, the jump rope,
// the memory cups and the bubble blower.
// The room is a platform up in the trees: its floor ends in front of the camera, a ball thrown over the edge falls out of view.
using UnityEngine;

namespace Player
{
	public static class Playroom
	{
		private static readonly string[] roomSounds = { "pickball", "throwball1", "ballfall", "ballhittree", "balloutofbasket", "ballpassbasket",
			"squirrelangry", "squirrelhello", "taptree", "swing", "climbswing", "getoffswing", "mouserun", "mouseclock",
			"sticksappear", "roperotate", "totofallbyrope", "birdfly", "birdjump", "cupopen", "cupappears", "cupfall", "cupswitch",
			"tapbubbleblower", "bubblerelease" };
		private static readonly string[] petSounds = { "cheer", "applaud", "pushball", "jumponswing", "jumpoffswing", "swinghappy", "swingscream", "pouncemouse",
			"ropefalldown1", "ropefalldown2", "outofshell", "cuphappy", "cupsad", "jump" };

		public static void Build()
		{
			RoomCore core = RoomCore.Build(RoomType.Playroom, new Vector3(0f, 3f, -7f), new Vector3(15f, 0f, 0f), roomSounds, petSounds,
				Kit.Clip("ExcitedLookAtBall", 1f, true),
				Kit.Clip("ScoreHappy", 2f, false, "end OnAnimationEvent OnScoreHappyComplete"),
				Kit.Clip("PushBall", 1.2f, false, "0.5 OnAnimationEvent OnPushBall", "end OnAnimationEvent OnPushComplete"),
				Kit.Clip("SwingJumpOn", 1.2f, false, "end OnAnimationEvent OnSwingJumpOnComplete"),
				Kit.Clip("SwingScreaming", 1.5f, true, "0.2 OnAnimationEvent OnSwingHappyStart"),
				Kit.Clip("SwingJumpOff", 1.6f, false, "end OnAnimationEvent OnSwingJumpOffComplete"),
				Kit.Clip("PounceMouse", 2f, false, "1 OnAnimationEvent OnPounceMouseComplete", "end OnAnimationEvent OnLookForMouseComplete"),
				Kit.Clip("RopeIdle", 1f, true),
				Kit.Clip("RopeJump", 0.6f, false, "end OnAnimationEvent OnJumpComplete"),
				Kit.Clip("RopeFallDown1", 1.5f, false, "end OnAnimationEvent OnFallDownComplete"),
				Kit.Clip("RopeFallDown2", 1.8f, false, "end OnAnimationEvent OnFallDownComplete"),
				Kit.Clip("ShellInto", 1.2f, false, "0.3 OnAnimationEvent PlayInShellSound", "end OnAnimationEvent OnShellIntoComplete"),
				Kit.Clip("ShellIdle", 1f, true),
				Kit.Clip("ShellOutOf", 1.2f, false, "0.3 OnAnimationEvent PlayOutShellSound", "end OnAnimationEvent OnShellOutOfComplete"),
				Kit.Clip("CupHappy", 2f, false, "end OnAnimationEvent OnCupHappyComplete"),
				Kit.Clip("CupDisappointed", 2f, false, "end OnAnimationEvent OnCupDisappointedComplete"),
				JumpAtBubble(1), JumpAtBubble(2), JumpAtBubble(3), JumpAtBubble(4));
			// the controller's exit transitions: after a jump or a fall the pet stands at the rope again
			Animator petAnimator = core.pet.GetComponent<Animator>();
			foreach (string state in new[] { "RopeJump", "RopeFallDown1", "RopeFallDown2" })
			{
				petAnimator.SetExit(state, "RopeIdle");
			}

			// the platform: x -8..8, z -2..8, top at y 0
			GameObject floor = GameObject.Find("Floor");
			floor.transform.position = new Vector3(0f, -0.5f, 3f);
			floor.GetComponent<BoxCollider>().size = new Vector3(16f, 1f, 10f);

			PlayRoomBridge bridge = Bridge(core);
			Kit.Add<PlayRoomManager>(Kit.Obj("PlayRoomManager", core.room), "firstActivity", bridge);

			PlayRoomSwingController swing = Swing(core);
			core.SetDefault(BallGame(core, swing));
			Mouse(core);
			Rope(core);
			MemoryCups(core);
			BubbleBlower(core);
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
			BoxCollider dragPlane = Kit.DragPlane("BallDragPlane", core.room, new Vector3(0f, 1f, 0f), new Vector3(60f, 0.02f, 60f));
			dragPlane.isTrigger = true;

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
				squirrelAnimator.SetExit(name, "Idle");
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

			GameObject randomAnimations = PetBuilder.RandomAnimations(activity);

			RoomActivityData data = core.Data(activity, null, new MoodDataObj(Moods.Happiness, 0.5f));
			PlayingBallActivity game = Kit.Add<PlayingBallActivity>(activity, "activityData", data, "randomAnimationNode", randomAnimations.transform,
				"squirrel", squirrel, "balls", ballList, "hoopTarget", hoop.transform, "squirrelTarget", squirrelTarget.transform,
				"partitioningPlaneReference", Kit.Obj("PartitioningPlane", activity, new Vector3(0f, 0f, 3f)).transform,
				"standingDistanceToPushBall", 0.5f, "walkingDistance", 2.5f, "basketChecker", basketChecker, "petCollider", petCollider,
				"tapEffect", core.TapEffect(activity));
			Kit.Set(squirrel, "playingBallActivity", game);
			return game;
		}

		// A ball: PlayRoomBall, its throw, Drag over the drag plane, a falling body, a touchable sphere, a renderer that fades.
		private static PlayRoomBall Ball(GameObject balls, string name, Vector3 position, BoxCollider dragPlane)
		{
			GameObject ball = Kit.Obj(name, balls, position);
			ball.AddComponent<SphereCollider>().radius = 0.2f;
			ball.AddComponent<UnityInputDetectorBehaviour>();
			Kit.Add<Rigidbody>(ball, "drag", 1.5f);
			Kit.Add<PlayRoomThrowAbility>(ball, "speedOnXZ", 4f);
			Kit.Add<Drag>(ball, "colliders", new[] { dragPlane });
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
			LeanTweenPath path = Kit.Path("SwingJumpOffPath", core.room, new Vector3(3.2f, 0.2f, 2.4f), new Vector3(3.1f, 0.8f, 1.9f),
				new Vector3(3f, 0.6f, 1.4f), new Vector3(2.9f, 0f, 1.2f));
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
			GameObject mouse = InDock(core, "MouseItem", -4.5f, new Vector3(0.5f, 0.3f, 0.7f)).gameObject;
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

		// A dock item in the dock panel's slot at x: its touch box, Drag (out of its slot it follows the finger through the room camera) and DockItem.
		private static DockItem InDock(RoomCore core, string name, float x, Vector3 size)
		{
			GameObject item = Kit.Obj(name, core.dock.transform.Find("DockPanel").gameObject, new Vector3(x, 0f, -0.5f));
			Kit.Box(item, size).center = new Vector3(0f, size.y / 2f, 0f);
			UnityInputDetectorBehaviour input = item.AddComponent<UnityInputDetectorBehaviour>();
			item.AddComponent<Drag>();
			return Kit.Add<DockItem>(item, "inputDetector", input);
		}

		// The jump rope at the back left, between the bridge and the hoop: dragged out of the dock (second slot), the stakes rise, the bird
		// flies to the right stake and the pet stands between them facing the camera; a touch on the rope area starts the spinning
		// and makes the pet jump. The rope's clip events: the rope passes under the pet's feet between OnBottomAreaEnter and Exit.
		private static void Rope(RoomCore core)
		{
			Vector3 centre = new Vector3(-4.5f, 0f, 4.5f);
			GameObject model = Kit.Obj("RopeModel", core.room, centre);
			Animator animator = model.AddComponent<Animator>();
			animator.AddState("RopeGetReady", Kit.Clip("RopeGetReady", 1f, false));
			animator.AddState("RopeSpinFirst", Kit.Clip("RopeSpinFirst", 1.5f, false, "0.3 PlayRopeSound", "0.9 OnBottomAreaEnter", "1.2 OnBottomAreaExit", "end OnSpinComplete"));
			animator.AddState("RopeSpin", Kit.Clip("RopeSpin", 1.2f, false, "0.1 PlayRopeSound", "0.6 OnBottomAreaEnter", "0.9 OnBottomAreaExit", "end OnSpinComplete"));
			animator.AddState("RopeHit", Kit.Clip("RopeHit", 0.5f, false));
			animator.SetDefaultState("RopeGetReady");
			GameObject ropeString = Kit.Obj("RopeString", model, new Vector3(0f, 0.5f, 0f));
			PlayRoomRopeModelAnimator modelAnimator = Kit.Add<PlayRoomRopeModelAnimator>(ropeString, "ropeRenderer", Kit.Blank(ropeString));
			PlayRoomRopeController controller = Kit.Add<PlayRoomRopeController>(model, "ropeAnimator", animator, "ropeModelAnimator", modelAnimator,
				"stakeLeft", Stake(model, "StakeLeft", -1.3f, 0f), "stakeRight", Stake(model, "StakeRight", 1.3f, 0.2f));

			// the bird comes from behind the trees on the left to the top of the right stake and leaves to the back
			GameObject birds = Kit.Obj("RopeBird", core.room);
			GameObject birdObject = Kit.Obj("Bird", birds);
			Animator birdAnimator = birdObject.AddComponent<Animator>();
			Kit.States(birdAnimator, 0, 0.5f, "Idle", "Jump", "Fly");
			birdAnimator.SetExit("Jump", "Idle");
			Kit.Blank(birdObject);
			Vector3 sit = centre + new Vector3(1.3f, 1f, 0f);
			Kit.Add<PlayRoomRopeBirdController>(birds, "bird", Kit.Add<PlayRoomRopeBird>(birdObject, "birdAnimator", birdAnimator),
				"birdSitPosition", Kit.Obj("BirdSit", birds, sit).transform, "birdFlyOutPosition", Kit.Obj("BirdFlyOut", birds, new Vector3(-9f, 6f, 9f)).transform,
				"birdFlyInPaths", new[] { Kit.Path("BirdFlyIn", birds, new Vector3(-9f, 6f, 8f), new Vector3(-7f, 4f, 7f), new Vector3(-4f, 2.5f, 5f), sit + new Vector3(0f, 0.4f, 0f)) },
				"birdFlyOutPaths", new[] { Kit.Path("BirdFlyOut", birds, sit, new Vector3(-2f, 2.5f, 5.5f), new Vector3(-1f, 4f, 7f), new Vector3(0f, 6f, 9f)) });

			// the touch area: a screen in front of the pet (seen by the rope camera), live only during the game
			GameObject touch = Kit.Obj("RopeTouch", core.room, centre + new Vector3(0f, 0.8f, -0.8f));
			UnityInputDetectorBehaviour input = Kit.Touchable(touch, new Vector3(4f, 2f, 0.05f));
			PlayRoomRope rope = core.Activity<PlayRoomRope>("Rope", new[] { MoodStateType.Sick, MoodStateType.Happiness_Sick, MoodStateType.Happiness_Tired }, null,
				"ropeCamera", core.PoseCamera("RopeCamera", centre + new Vector3(0f, 1.5f, -3.5f), new Vector3(12f, 0f, 0f)),
				"ropePositionEnter", Kit.Obj("RopeEnter", core.room, centre, new Vector3(0f, 180f, 0f)).transform,
				"ropeController", controller, "ropeBirdController", birds.GetComponent<PlayRoomRopeBirdController>(), "ropeInputDetector", input);
			// the pet stands under this object turned by 90 degrees: it faces the camera
			rope.transform.position = centre;
			rope.transform.eulerAngles = new Vector3(0f, 90f, 0f);

			DockItem item = InDock(core, "RopeItem", -3f, new Vector3(0.9f, 0.5f, 0.3f));
			Kit.Add<PlayRoomRopeDockItem>(item.gameObject, "dockItem", item, "playRoomRope", rope, "ropeRenderer", Kit.Blank(Kit.Obj("RopeItemModel", item.gameObject)),
				"animationCurve", AnimationCurve.EaseInOut(0f, 0f, 1f, 1f));
		}

		// A rope stake at x beside the rope: its model grows out of the floor (after delay seconds), its obstacle keeps the pet out.
		private static PlayRoomRopeStake Stake(GameObject rope, string name, float x, float delay)
		{
			GameObject stake = Kit.Obj(name, rope, new Vector3(x, 0f, 0f));
			GameObject model = Kit.Obj(name + "Model", stake);
			Kit.Blank(model);
			return Kit.Add<PlayRoomRopeStake>(stake, "stakeModel", model, "stakeObstacle", stake.AddComponent<NavMeshObstacle>(), "stakeAnimationDelay", delay);
		}

		private static readonly string[] cupNames = { "Cup1", "Cup2", "Cup3" };

		// The memory cups at the front left: three places in a row (the middle one first: there the pet hides and the dock cup lands),
		// a cup on each (Cup1 on the middle place: the pet's cup while it hides); the swapper's three pairs of routes swap two cups, one
		// in front, one behind.
		private static void MemoryCups(RoomCore core)
		{
			GameObject cups = Kit.Obj("MemoryCups", core.room);
			float[] xs = { -1.5f, -2.7f, -0.3f };
			PlayRoomMemoryCupPlaceType[] types = { PlayRoomMemoryCupPlaceType.Middle, PlayRoomMemoryCupPlaceType.Left, PlayRoomMemoryCupPlaceType.Right };
			PlayRoomMemoryCupPlace[] places = new PlayRoomMemoryCupPlace[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject place = Kit.Obj("CupPlace" + types[i], cups, new Vector3(xs[i], 0f, 0.3f), new Vector3(0f, 180f, 0f));
				GameObject cup = Kit.Obj(cupNames[i], place);
				Kit.Box(cup, new Vector3(0.8f, 0.9f, 0.8f)).center = new Vector3(0f, 0.45f, 0f);
				UnityInputDetectorBehaviour input = cup.AddComponent<UnityInputDetectorBehaviour>();
				Kit.Blank(Kit.Obj(cupNames[i] + "Model", cup));
				places[i] = Kit.Add<PlayRoomMemoryCupPlace>(place, "placeType", types[i], "cup", Kit.Add<PlayRoomMemoryCup>(cup, "inputDetector", input),
					"cupUpPoint", Kit.Obj("CupUpPoint" + types[i], place, new Vector3(0f, 1f, -0.3f), new Vector3(-30f, 0f, 0f)).transform,
					"cupScaleUpStart", new Vector3(0.8f, 0.8f, 0.8f));
			}

			GameObject swapper = Kit.Obj("CupsSwapper", cups);
			int[,] pairs = { { 0, 1 }, { 0, 2 }, { 1, 2 } };
			PlayRoomMemoryRoutePair[] routePairs = new PlayRoomMemoryRoutePair[3];
			for (int p = 0; p < 3; p++)
			{
				GameObject pair = Kit.Obj("CupRoutePair" + p, swapper);
				routePairs[p] = Kit.Add<PlayRoomMemoryRoutePair>(pair, "routeForward", CupRoute(pair, "Front", places[pairs[p, 0]], places[pairs[p, 1]], -0.6f),
					"routeBackward", CupRoute(pair, "Back", places[pairs[p, 1]], places[pairs[p, 0]], 0.6f));
			}

			PlayRoomMemoryCupsGame game = core.Activity<PlayRoomMemoryCupsGame>("Cups", new[] { MoodStateType.Sick, MoodStateType.Happiness_Sick }, null,
				"cupsCamera", core.PoseCamera("CupsCamera", new Vector3(-1.5f, 2.2f, -3f), new Vector3(28f, 0f, 0f)),
				"cupsSwapper", Kit.Add<PlayRoomMemoryCupsSwapper>(swapper, "memoryRoutePairs", routePairs), "cupPlaces", places);

			DockItem item = InDock(core, "CupItem", -1.5f, new Vector3(0.6f, 0.7f, 0.6f));
			GameObject model = Kit.Obj("CupItemModel", item.gameObject);
			Kit.Blank(model);
			Kit.Add<PlayRoomMemoryCupDockItem>(item.gameObject, "dockItem", item, "cupModel", model.transform, "cupsGame", game);
		}

		// A cup's route from one place to another, bowing out by depth (in z) half way.
		private static PlayRoomMemoryRoute CupRoute(GameObject pair, string name, PlayRoomMemoryCupPlace start, PlayRoomMemoryCupPlace end, float depth)
		{
			GameObject route = Kit.Obj(name, pair);
			Vector3 from = start.transform.position;
			Vector3 to = end.transform.position;
			Vector3 bow = new Vector3(0f, 0f, depth);
			return Kit.Add<PlayRoomMemoryRoute>(route, "startPlace", start, "endPlace", end,
				"routePath", Kit.Path(name + "Path", route, from, from + bow, to + bow, to));
		}

		// A jump at a bubble (the pet's four random ones): the rig (its "Master" bone, with the head and body on it) goes half a unit up and back down.
		private static AnimationClip JumpAtBubble(int number)
		{
			AnimationClip clip = Kit.Clip("JumpAtBubble" + number, 1f, false, "end OnAnimationEvent OnJumpAtBubbleComplete");
			clip.SetCurve("Master", typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0.5f), new Keyframe(1f, 0f)));
			return clip;
		}

		// The bubble blower at the front right: its tool (held up before the camera while the game runs) blows bubbles that fly in over
		// the floor before the swing, where the pet waits, watches and jumps at them; old bubbles fly off to the back, high over the room,
		// and burst there on the fly-out area.
		private static void BubbleBlower(RoomCore core)
		{
			GameObject stand = Kit.Obj("BlowerStand", core.room, new Vector3(2.2f, 0f, -1f));
			GameObject tool = Kit.Obj("BlowerTool", stand, new Vector3(0f, 1f, 0f));
			CapsuleCollider toolCollider = tool.AddComponent<CapsuleCollider>();
			toolCollider.radius = 0.15f;
			toolCollider.height = 0.6f;
			UnityInputDetectorBehaviour toolInput = tool.AddComponent<UnityInputDetectorBehaviour>();
			AudioSource burstPlayer = tool.AddComponent<AudioSource>();
			burstPlayer.playOnAwake = false;

			GameObject container = Kit.Obj("BubbleContainer", core.room);
			GameObject flyIn = Kit.Obj("BubbleAreaIn", container, new Vector3(1.5f, 1.1f, 2f), new Vector3(90f, 0f, 0f));
			GameObject flyOut = Kit.Obj("BubbleAreaOut", container, new Vector3(0f, 5f, 9f));
			PlayRoomBubbleContainer bubbleContainer = Kit.Add<PlayRoomBubbleContainer>(container,
				"areaFlyIn", Kit.Add<PlayRoomBubbleContainerArea>(flyIn, "areaCollider", Kit.Box(flyIn, new Vector3(2.5f, 1.5f, 0.05f))),
				"areaFlyOut", Kit.Add<PlayRoomBubbleContainerArea>(flyOut, "areaCollider", Kit.Box(flyOut, new Vector3(3f, 2f, 0.2f))));

			PlayRoomBubbleBlowerTool blowerTool = Kit.Add<PlayRoomBubbleBlowerTool>(tool,
				"bubbleStartPoint", Kit.Obj("BubbleStart", tool, new Vector3(0f, 0.3f, 0f)).transform,
				"bubbleReleasePoint", Kit.Obj("BubbleRelease", tool, new Vector3(-0.2f, 0.4f, 0.7f)).transform,
				"bubblePrefab", BubblePrefab(), "blowerToolInput", toolInput, "blowerToolCollider", toolCollider,
				"blowerToolRenderer", Kit.Blank(Kit.Obj("BlowerToolModel", tool)), "bubblesContainer", bubbleContainer, "soundPlayer", burstPlayer,
				"clips", new[] { new AudioClip("bubbleburstbig"), new AudioClip("bubbleburst1"), new AudioClip("bubbleburst2") });

			GameObject petObject = Kit.Obj("BlowerPet", core.room);
			PlayRoomBubbleBlowerPetController petController = Kit.Add<PlayRoomBubbleBlowerPetController>(petObject,
				"petColliderPrefabs", new[] { PetBubbleCollider("PetBubbleHead", 0.15f, PetAttachPointType.Head), PetBubbleCollider("PetBubbleBody", 0.25f, PetAttachPointType.Body) },
				"bubbleContainer", bubbleContainer, "petStartPosition", Kit.Obj("BlowerPetStart", core.room, new Vector3(1.5f, 0f, 1.5f), new Vector3(0f, 180f, 0f)).transform);

			PlayRoomBubbleBlower blower = core.Activity<PlayRoomBubbleBlower>("Blower", new[] { MoodStateType.Sick, MoodStateType.Happiness_Sick }, null,
				"bubbleBlowerCamera", core.PoseCamera("BlowerCamera", new Vector3(1.8f, 1.8f, -3.5f), new Vector3(12f, 0f, 0f)),
				"bubbleBlowerTool", blowerTool, "bubbleBlowerToolPositionIn", Kit.Obj("BlowerToolIn", stand, new Vector3(0f, 1f, 0f)).transform,
				"bubbleBlowerToolPositionOut", Kit.Obj("BlowerToolOut", stand, new Vector3(1.5f, -1f, -1f)).transform,
				"bubbleContainer", bubbleContainer, "bubbleBlowerPetController", petController);

			DockItem item = InDock(core, "BlowerItem", 0f, new Vector3(0.5f, 0.8f, 0.3f));
			GameObject model = Kit.Obj("BlowerItemModel", item.gameObject);
			Kit.Blank(model);
			Kit.Add<PlayRoomBubbleBlowerDockItem>(item.gameObject, "dockItem", item, "dockItemModel", model, "bubbleBlower", blower);
		}

		// The bubble template: its sprite (faces the camera, bobs), its burst particles, and one sphere that is both its touch target
		// and its collision body (a floating body: it bursts on what it meets).
		private static PlayRoomBubble BubblePrefab()
		{
			GameObject bubble = Kit.Obj("Bubble");
			GameObject sprite = Kit.Obj("BubbleSprite", bubble);
			Kit.Blank(sprite);
			ParticleSystem particle = Kit.Obj("BubbleParticle", bubble).AddComponent<ParticleSystem>();
			particle.playOnAwake = false;
			particle.startLifetime = 0.5f;
			GameObject body = Kit.Obj("BubbleBody", bubble);
			body.AddComponent<SphereCollider>().radius = 0.25f;
			Kit.Add<Rigidbody>(body, "useGravity", false);
			UnityInputDetectorBehaviour input = body.AddComponent<UnityInputDetectorBehaviour>();
			PlayRoomBubble playRoomBubble = Kit.Add<PlayRoomBubble>(bubble, "bubbleSprite", sprite.transform, "bubbleParticle", particle,
				"bubbleCollider", body.AddComponent<PlayRoomBubbleCollider>(), "bubbleInput", input);
			Engine.MakePrefab(bubble);
			return playRoomBubble;
		}

		// A pet collider template the blower's pet controller attaches to the pet (head or body) while the game runs.
		private static PlayRoomBubbleBlowerPetCollider PetBubbleCollider(string name, float radius, PetAttachPointType point)
		{
			GameObject go = Kit.Obj(name);
			go.AddComponent<SphereCollider>().radius = radius;
			PlayRoomBubbleBlowerPetCollider collider = Kit.Add<PlayRoomBubbleBlowerPetCollider>(go, "colliderAttachPointType", point);
			Engine.MakePrefab(go);
			return collider;
		}
	}
}
