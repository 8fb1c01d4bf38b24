// The host's part: the bathroom (scenes.md §2, §4): BathRoomMain and its mini-games (slide-in, toys, bath control with the
// bubble valve and the hot-water bucket, washing, diving board, frog), on the shared room core without floor or controller.
using System.Linq;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Builds the bathroom scene. Build must run first, because it sets root, which every helper
	/// below uses for parenting.
	/// </summary>
	public static class Bathroom
	{
		/// <summary>
		/// The room-level sound names for RoomCore.Build. The toy entries "duck", "boat" and "fish"
		/// are the lowercased toy names that Toy uses as touch sounds.
		/// </summary>
		private static readonly string[] roomSounds = { "petslidein", "petfallinwater", "tapwater", "waterfall1", "waterfall2", "toyfallinwater",
			"duck", "boat", "fish", "pethitwater", "pressshampoo", "brushappear", "brush", "petoutofwater", "mushroom", "dragdivingboard",
			"jumptoboard", "divingboardbouncelightly", "divingboardbounceheavily", "diveintowater", "bubbling", "valve", "bucketpull", "hotwater",
			"bucketback", "frogcroak", "frogscared", "frogjumpaway", "frogjumpout", "frogjumpintowater", "tapgrass" };
		/// <summary>
		/// The pet's own sound names, passed to RoomCore.Build beside the room sounds.
		/// </summary>
		private static readonly string[] petSounds = { "slidein", "outofwater", "swim", "sitnormaltap1", "sitnormaltap2", "sitshakehead", "pushaway",
			"shaketoy", "brush", "enjoy", "hot", "lieinwater", "swimshakehead", "floatingrefuse", "climbtoboard", "divingboardsmall", "divingboardbig" };

		/// <summary>
		/// Each '|'-separated entry is a time (or "end") followed by an event. DiveOut and DiveIn
		/// get the same three events from this one string.
		/// </summary>
		private const string dive = "0.5 OnAnimationEvent OnDiveIntoWater|1.2 OnAnimationEvent OnDiveOutOfWater|end OnAnimationEvent OnDiveWashAndShakeAnimationComplete";
		/// <summary>
		/// Shared by ShakeHead, SwimShakeHead and FloatingRefuse, so all three end with
		/// OnShakeHeadAnimationComplete.
		/// </summary>
		private const string shakeEnd = "end OnAnimationEvent OnShakeHeadAnimationComplete";

		/// <summary>
		/// The room object that Part, Points, Stones and the other helpers parent to. It is only
		/// set partway through Build, so a helper called before that would use the previous build's
		/// root.
		/// </summary>
		private static GameObject root;

		public static void Build()
		{
			// The vectors are the main camera's position and its Euler rotation. After those come
			// the room and pet sound lists, then the pet's clips.
			RoomCore core = RoomCore.Build(RoomType.Bathroom, new Vector3(0f, 3.5f, -6.5f), new Vector3(25f, 0f, 0f), roomSounds, petSounds,
				Kit.Clip("SlideInIdle", 1f, true), Kit.Clip("DiveOut", 2.5f, false, dive.Split('|')), Kit.Clip("DiveIn", 2.5f, false, dive.Split('|')),
				Kit.Clip("Swim", 1f, true), Kit.Clip("Surprise", 1f, false, "end OnAnimationEvent OnSurpriseFinish"),
				Kit.Clip("TickleLaugh", 1.2f, false), Kit.Clip("PushToysAway", 1.5f, false, "0.6 OnAnimationEvent OnPushAway"),
				Kit.Clip("ShakeOffToy", 1.5f, false), Kit.Clip("IdleToFloating", 1f, false, "0.5 OnAnimationEvent OnLieInWater"),
				Kit.Clip("Floating", 2f, true), Kit.Clip("EnjoyWarmWater", 2f, true), Kit.Clip("HotIn", 2f, true),
				Kit.Clip("Shampoo", 1f, true), Kit.Clip("BrushGood", 1f, false),
				Kit.Clip("ClimbToBoard", 2.5f, false, "1 OnAnimationEvent OnJumpToDivingBoard", "end OnAnimationEvent OnClimbingAnimationComplete"),
				Kit.Clip("StandIdle", 1f, true), Kit.Clip("BindKnees", 0.5f, false), Kit.Clip("JumpWhileTap", 1f, false, "end OnAnimationEvent OnJumpWhileTapComplete"),
				Kit.Clip("SmallJump", 1f, false), Kit.Clip("BigJump", 1f, false),
				Kit.Clip("ShakeHead", 1.2f, false, shakeEnd), Kit.Clip("SwimShakeHead", 1.2f, false, shakeEnd),
				Kit.Clip("FloatingRefuse", 1.2f, false, "0.2 OnAnimationEvent PlayRefuseSound", shakeEnd));
			// the controller's exit transitions: the one-shot clips go back to Idle (the refusals to the facial layer's FacialNone),
			// IdleToFloating on to the floating loop
			Animator petAnimator = core.pet.GetComponent<Animator>();
			// These states leave for Idle on the base layer. The three refusals below leave for
			// FacialNone on the facial layer.
			foreach (string state in new[] { "Tap1", "Tap2", "Surprise", "TickleLaugh", "PushToysAway", "ShakeOffToy", "BrushGood" })
			{
				petAnimator.SetExit(state, "Idle");
			}
			foreach (string state in new[] { "ShakeHead", "SwimShakeHead", "FloatingRefuse" })
			{
				petAnimator.SetExit(state, "FacialNone", PetAnimationNames.facialLayer);
			}
			petAnimator.SetExit("IdleToFloating", "Floating");
			// From here on, command paths can start with "BathRoom", as in "show BathRoom/Frog".
			root = core.room;
			root.name = "BathRoom";
			// before the scripts whose Awake asks BathRoomMain.Instance() (bubble valve, diving board)
			BathRoomMain main = root.AddComponent<BathRoomMain>();
			BathRoomRewards rewards = root.AddComponent<BathRoomRewards>();
			// afloat toys pass through the water (the project's layer collision matrix)
			Physics.IgnoreLayerCollision(LayerMask.NameToLayer("ToysIgnoreWater"), LayerMask.NameToLayer("Water"));

			Pet pet = core.pet;
			// The pet's ripple does not play on awake. Its BathRoomRipple component is put into
			// the pet effect manager's "ripple" field.
			GameObject ripple = Kit.Obj("PetRipple", root);
			ripple.AddComponent<ParticleSystem>().playOnAwake = false;
			Kit.Set(pet.EffectManager, "ripple", ripple.AddComponent<BathRoomRipple>());
			BathRoomInputDetector totoCollider = Part("TotoCollider", null, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f)).AddComponent<BathRoomInputDetector>();

			// The water's box spans 7 by 6 around z = 2. Its detector becomes BathRoomMain's
			// navDetector further down.
			GameObject water = Part("WaterCollider", null, new Vector3(0f, -0.05f, 2f), new Vector3(7f, 0.1f, 6f));
			water.layer = LayerMask.NameToLayer("Water");
			Part("DivingWaterBottomCollider", null, new Vector3(0.6f, -0.6f, 3.4f), new Vector3(3f, 0.2f, 2f));
			// The ground is the bank to the right of the pool, past WallRight at x = 3.45.
			Part("Ground", null, new Vector3(4.5f, -0.2f, 2f), new Vector3(2f, 0.6f, 8f)).AddComponent<BathRoomGround>();
			// the pool's sides keep floating toys in the water
			Part("WallLeft", null, new Vector3(-3.55f, 0f, 2f), new Vector3(0.1f, 0.7f, 6f));
			Part("WallRight", null, new Vector3(3.45f, 0f, 2f), new Vector3(0.1f, 0.7f, 6f));
			Part("WallBack", null, new Vector3(0f, 0f, 5.05f), new Vector3(7f, 0.7f, 0.1f));
			Part("WallFront", null, new Vector3(0f, -0.1f, -1.05f), new Vector3(7f, 0.3f, 0.1f));

			// The environment gets three parents: five swim points, two frog landing points and
			// the two stones.
			BathRoomEnvironmentData environment = Kit.Add<BathRoomEnvironmentData>(Kit.Obj("EnvironmentData", root),
				"randomPositionParent", Points("SwimPoints", new Vector3(-1.5f, 0f, 0.5f), new Vector3(1.5f, 0f, 0.5f), new Vector3(-1f, 0f, 2.5f),
					new Vector3(1f, 0f, 2.5f), new Vector3(0f, 0f, 3f)),
				"frogLandsPositionParent", Points("FrogLandPoints", new Vector3(-1.5f, 0f, 2.8f), new Vector3(1.2f, 0f, 3.6f)),
				"frogClaimbToPositionParent", Stones());

			// The washing position and TotoOriginal share one pose, (0,0,1) turned 180 degrees
			// about y, but they are separate objects.
			Transform washingPosition = Kit.Obj("WashingPosition", root, new Vector3(0f, 0f, 1f), new Vector3(0f, 180f, 0f)).transform;
			// Kit.Fields takes name and value pairs.
			Kit.Fields(main, "totoOringinalTransform", Kit.Obj("TotoOriginal", root, new Vector3(0f, 0f, 1f), new Vector3(0f, 180f, 0f)).transform,
				"pet", pet, "cameraManger", core.mainCamera.GetComponent<SceneCameraManager>(), "soundManager", core.roomSounds,
				"effectsManager", Effects(), "rewards", rewards, "environmentData", environment,
				"petSoundsContainer", root.transform.Find("RoomPetSounds").GetComponent<SoundDictionaryContainer>(), "dock", core.dock, "map", core.map,
				"totoCollider", totoCollider, "navDetector", water.AddComponent<UnityInputDetectorBehaviour>());

			// The slide-in path runs down from high at the back left to the pool surface near the
			// front middle.
			LeanTweenPath slideInPath = Kit.Path("SlideInPath", root, new Vector3(-3.5f, 1.2f, 3.8f), new Vector3(-2.5f, 0.8f, 3f),
				new Vector3(-1.2f, 0.2f, 1.8f), new Vector3(-0.3f, 0f, 1.2f));
			Kit.Fields(main, "bathRoomSlidingIn", Kit.Add<BathRoomSlidingIn>(Kit.Obj("SlidingIn", root), "slideInPath", slideInPath,
				"splashPosition", Kit.Obj("SlideSplash", root, new Vector3(-1f, 0f, 1.5f)).transform));

			// The dock must have a "DockPanel" child. The toy and shampoo slots are placed along
			// it.
			GameObject panel = core.dock.transform.Find("DockPanel").gameObject;
			// A 20 by 20 plane at height 0.6 covers the pool for dragged toys. The head and
			// tree-hole planes are small, and each toy can be dragged over all three.
			BoxCollider toyPlane = Kit.DragPlane("ToyDragPlane", root, new Vector3(0f, 0.6f, 2f), new Vector3(20f, 0.02f, 20f));
			BoxCollider headPlane = Kit.DragPlane("TotoHeadDrag", root, Vector3.zero, new Vector3(0.8f, 0.02f, 0.8f));
			BoxCollider holePlane = Kit.DragPlane("TreeHoleDrag", root, new Vector3(-2f, 1.9f, 2.7f), new Vector3(0.8f, 0.02f, 0.8f));
			// Toy slots sit at x -4, -3 and -2 on the panel. The shampoo slot is at -0.5.
			BathRoomToy[] toys = { Toy(panel, "Duck", -4f, toyPlane, headPlane, holePlane), Toy(panel, "Boat", -3f, toyPlane, headPlane, holePlane),
				Toy(panel, "Fish", -2f, toyPlane, headPlane, holePlane) };
			// WaterArea has the same 7 by 6 footprint as the water collider, but it is thinner.
			// BathRoomPlaying uses it as the water area.
			GameObject area = Part("WaterArea", null, new Vector3(0f, 0f, 2f), new Vector3(7f, 0.05f, 6f));
			Kit.Fields(main, "bathRoomPlaying", Kit.Add<BathRoomPlaying>(Kit.Obj("Playing", root), "waterAreaCollider", area.GetComponent<Collider>(),
				"totoHeadDraggingCollider", headPlane, "allToys", toys));

			// The washing, diving, bath-control and frog games are built and set after the other
			// fields of BathRoomMain.
			Kit.Fields(main, "bathRoomWashing", Washing(core, panel, washingPosition), "bathRoomDiving", Diving(),
				"bathControl", BathControl(), "bathRoomPlayingWithFrog", Frog(holePlane));
			Grass();
		}

		// A GameObject under the bathroom (or parent) with a solid box collider.
		private static GameObject Part(string name, GameObject parent, Vector3 position, Vector3 size)
		{
			// With no parent given, the object goes under root.
			GameObject go = Kit.Obj(name, parent ?? root, position);
			Kit.Box(go, size);
			return go;
		}

		private static Transform Points(string name, params Vector3[] points)
		{
			GameObject parent = Kit.Obj(name, root);
			for (int i = 0; i < points.Length; i++)
			{
				// The children are named Point0, Point1 and so on, in the order given.
				Kit.Obj("Point" + i, parent, points[i]);
			}
			return parent.transform;
		}

		// Two stones for the frog, each with the frog's way up (ClaimbStartPos, facing away from the pool), its way off and Toto's place.
		private static Transform Stones()
		{
			GameObject stones = Kit.Obj("Stones", root);
			// For side 1, StoneRight sits at x = 2.6, with its climb start at local x -0.4 turned
			// +90 degrees. Side -1 mirrors both, giving StoneLeft at -2.6 with its start at +0.4
			// turned -90 degrees.
			foreach (float side in new[] { 1f, -1f })
			{
				GameObject stone = Kit.Obj(side > 0f ? "StoneRight" : "StoneLeft", stones, new Vector3(2.6f * side, 0.1f, 1.6f));
				Kit.Obj("ClaimbStartPos", stone, new Vector3(-0.4f * side, -0.2f, 0f), new Vector3(0f, 90f * side, 0f));
				Kit.Obj("JumpAwayPos", stone, new Vector3(0.5f * side, 0f, 0.2f));
				Kit.Obj("TotoPos", stone, new Vector3(-0.8f * side, -0.1f, 0f));
			}
			return stones.transform;
		}

		// An EffectPlayer of a type with one particle system (a template when prefab).
		private static GameObject Effect(string name, GameObject parent, BathRoomEffectsType type, Vector3 position)
		{
			GameObject go = Kit.Obj(name, parent, position);
			Kit.Add<EffectPlayer>(go, "type", type);
			// The particles sit on a child named after the effect plus "Particles", and they do
			// not play on awake.
			ParticleSystem particles = Kit.Obj(name + "Particles", go).AddComponent<ParticleSystem>();
			particles.playOnAwake = false;
			return go;
		}

		private static BathRoomEffectsManager Effects()
		{
			// The effect types listed here get one prefab each.
			BathRoomEffectsType[] single = { BathRoomEffectsType.FrogJumpingSplash, BathRoomEffectsType.TotoPushingToysSplash, BathRoomEffectsType.TotoJumpingSlpash,
				BathRoomEffectsType.TotoShakeWaterEffect, BathRoomEffectsType.TotoSlidingSplash, BathRoomEffectsType.ToyFallingSplash };
			// The pool sizes in "poolingSize" match this list by index: 3 for TapWaterSplash and 2
			// for PollenFloatingEffect.
			BathRoomEffectsType[] pooled = { BathRoomEffectsType.TapWaterSplash, BathRoomEffectsType.PollenFloatingEffect };
			return Kit.Add<BathRoomEffectsManager>(Kit.Obj("Effects", root),
				"singleEffectsPrefabs", single.Select(type => Engine.MakePrefab(Effect(type.ToString(), null, type, Vector3.zero))),
				"poolingEffectsPrefabs", pooled.Select(type => Engine.MakePrefab(Effect(type.ToString(), null, type, Vector3.zero))),
				"poolingSize", new[] { 3, 2 });
		}

		// A legacy Animation with placeholder clips "name:length" (the first is its default clip; "~" loops).
		private static Animation Legacy(GameObject go, params string[] clips)
		{
			Animation animation = go.AddComponent<Animation>();
			foreach (string text in clips)
			{
				string[] parts = text.Split(':');
				string name = parts[0].TrimStart('~');
				// A leading "~" makes a clip loop and is removed from its name. "~loop:1" becomes
				// a looping clip named "loop" lasting 1 second.
				animation.AddClip(Kit.Clip(name, float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), parts[0].StartsWith("~")), name);
			}
			animation.clip = animation.GetClip(clips[0].Split(':')[0].TrimStart('~'));
			// Nothing plays until a script asks. The default clip is only set, not started.
			animation.playAutomatically = false;
			return animation;
		}

		// A toy in a dock slot: dock item parts, rigidbody (held while in the dock), wave, ripple; dragged over the toy planes.
		private static BathRoomToy Toy(GameObject panel, string name, float x, params Collider[] planes)
		{
			GameObject slot = Kit.Obj(name + "Slot", panel, new Vector3(x, 0f, 0f));
			GameObject toy = Kit.Obj(name, slot);
			UnityInputDetectorBehaviour detector = Kit.Touchable(toy, new Vector3(0.3f, 0.3f, 0.3f));
			Kit.Blank(toy);
			Kit.Add<Drag>(toy, "colliders", planes);
			Kit.Add<DockItem>(toy, "inputDetector", detector);
			// The kinematic body keeps the toy in place in the dock, and its mass is 0.3.
			Rigidbody body = toy.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.mass = 0.3f;
			toy.AddComponent<BathRoomWave>();
			Kit.Add<BathRoomFollowingTargetType>(toy, "type", BathRoomHeadFollowingTargetType.Toy);
			GameObject ripple = Kit.Obj(name + "Ripple", toy);
			ripple.AddComponent<ParticleSystem>().playOnAwake = false;
			// The touch sound is the lowercased toy name: "Duck" gives "duck".
			return Kit.Add<BathRoomToy>(toy, "touchSoundName", name.ToLowerInvariant(), "ripple", ripple.AddComponent<BathRoomRipple>());
		}

		// Washing: the shampoo bottle in the dock, the shampoo on the pet's head, the painters on head and body, the brush.
		private static BathRoomWashing Washing(RoomCore core, GameObject panel, Transform washingPosition)
		{
			GameObject slot = Kit.Obj("ShampooSlot", panel, new Vector3(-0.5f, 0f, 0f));
			GameObject item = Kit.Obj("ShampooItem", slot);
			UnityInputDetectorBehaviour itemInput = Kit.Touchable(item, new Vector3(0.4f, 0.6f, 0.3f));
			item.AddComponent<Drag>();
			DockItem dockItem = Kit.Add<DockItem>(item, "inputDetector", itemInput);
			GameObject bottle = Kit.Obj("ShampooBottle", item);
			Kit.Touchable(bottle, new Vector3(0.3f, 0.5f, 0.2f));
			Kit.Blank(bottle);
			GameObject checkPoints = Kit.Obj("CheckPoints", bottle);
			Kit.Obj("CheckPoint", checkPoints, new Vector3(0f, 0.25f, 0f));
			// The bottle top moves 0.05 down. The target pose is beside the pet's head, tilted
			// -120 degrees about z.
			BathRoomShampooBottle shampooBottle = Kit.Add<BathRoomShampooBottle>(bottle, "bottleTop", Kit.Obj("BottleTop", bottle, new Vector3(0f, 0.3f, 0f)).transform,
				"shampooBottleItem", item.transform, "shampooBottleTargetPosition", Kit.Obj("ShampooBottleTarget", root, new Vector3(-0.45f, 0.95f, 0.75f),
				new Vector3(0f, 0f, -120f)).transform, "bottleTopMovement", new Vector3(0f, -0.05f, 0f), "checkPointsParent", checkPoints.transform);

			// The shampoo on the head has a foam model whose only legacy clip is "shampooSquirt".
			GameObject shampoo = Part("ShampooOnHead", null, new Vector3(0f, 0.22f, 0f), new Vector3(0.2f, 0.1f, 0.2f));
			shampoo.AddComponent<UnityInputDetectorBehaviour>();
			GameObject model = Kit.Obj("ShampooModel", shampoo);
			Legacy(Kit.Obj("ShampooFoam", model), "shampooSquirt:0.5");

			// The bubble is a prefab on the TransparentFX layer with a 0.08 sphere. Both painters
			// share its PaintingBubble component, and the manager gets the object with a limit of
			// 60.
			GameObject bubble = Kit.Obj("Bubble");
			bubble.layer = LayerMask.NameToLayer("TransparentFX");
			bubble.AddComponent<SphereCollider>().radius = 0.08f;
			PaintingObject bubbleObject = bubble.AddComponent<PaintingBubble>();
			Engine.MakePrefab(bubble);
			PaintingObjectManager painting = Kit.Add<PaintingObjectManager>(Kit.Obj("PaintingManager", root), "objectLimit", 60, "bubblePrefab", bubble);
			Objectpainter3D[] painters = { Painter("PainterHead", new Vector3(0.35f, 0.3f, 0.35f), bubbleObject, core.mainCamera),
				Painter("PainterBody", new Vector3(0.45f, 0.35f, 0.45f), bubbleObject, core.mainCamera) };

			// The brush starts at BrushStart's position and slides to BrushTarget at z = 0.55. Its
			// vertical drag plane, 4 by 3, lies at that same z.
			GameObject brush = Part("Brush", null, new Vector3(1.5f, 0.5f, 0.5f), new Vector3(0.3f, 0.1f, 0.1f));
			brush.AddComponent<UnityInputDetectorBehaviour>();
			Kit.Add<Drag>(brush, "colliders", new[] { Kit.DragPlane("BrushDragPlane", root, new Vector3(0f, 0.5f, 0.55f), new Vector3(4f, 3f, 0.02f)) });
			GameObject brushModel = Kit.Obj("BrushModel", brush);
			Legacy(brushModel, "brushShake:0.5");
			BathRoomBrush brushScript = Kit.Add<BathRoomBrush>(brush, "slideInStartPosition", Kit.Obj("BrushStart", root, new Vector3(1.5f, 0.5f, 0.5f)).transform,
				"slideInTargetPosition", Kit.Obj("BrushTarget", root, new Vector3(0.5f, 0.5f, 0.55f)).transform, "castingMask", (LayerMask)3, "cleanRadius", 0.2f,
				"brushModel", brushModel);

			// The washing camera is posed close to the pet's head. The shampoo control point sits
			// 0.2 below the dock item.
			return Kit.Add<BathRoomWashing>(Kit.Obj("Washing", root), "zoomInCamera", core.PoseCamera("WashingCamera", new Vector3(0f, 1.3f, -0.6f), new Vector3(22f, 0f, 0f)),
				"shampooBottleItem", dockItem, "shampooBottle", shampooBottle, "shampooBottleControlPoint", Kit.Obj("ShampooControlPoint", item, new Vector3(0f, -0.2f, 0f)).transform,
				"shampoo", Kit.Add<BathRoomShampoo>(shampoo, "shampooModel", model), "brush", brushScript, "washingPosition", washingPosition,
				"objectPainters", painters, "paintingManager", painting);
		}

		// A painter (its local pose is kept under the pet's head or body point).
		private static Objectpainter3D Painter(string name, Vector3 size, PaintingObject bubble, Camera camera)
		{
			GameObject go = Part(name, null, Vector3.zero, size);
			go.AddComponent<UnityInputDetectorBehaviour>();
			return Kit.Add<Objectpainter3D>(go, "paintingObject", bubble, "usedCamera", camera, "usedRaycastMasks", (LayerMask)1);
		}

		// The diving board at the back right: the pet swims to the mushroom, climbs it onto the board and jumps toward the pool's middle.
		private static BathRoomDiving Diving()
		{
			// The board has three legacy clips, and the first, "anim1", is its default. The pet
			// attaches 0.4 toward the pool from the board's centre.
			GameObject board = Part("DivingBoardCollider", null, new Vector3(2.4f, 0.9f, 3.4f), new Vector3(1.2f, 0.15f, 0.5f));
			board.AddComponent<BathRoomInputDetector>();
			Kit.Blank(board);
			BathRoomDivingBoard divingBoard = Kit.Add<BathRoomDivingBoard>(board, "divingBoardAnimation", Legacy(board, "anim1:1", "anim2:0.5", "slight_shaking:1"),
				"attachPoint", Kit.Obj("BoardAttachPoint", board, new Vector3(-0.4f, 0.1f, 0f)).transform);
			GameObject mushroom = Kit.Obj("Mushroom", root, new Vector3(3f, 0f, 3.4f));
			// The mushroom's route runs from MushroomStart at the water to MushroomEnd at board
			// height, turned -90 degrees toward the pool.
			BathRoomMushroom mushRoom = Kit.Add<BathRoomMushroom>(mushroom, "targetAnimation", Legacy(mushroom, "mushroom:1.8"),
				"startPoint", Kit.Obj("MushroomStart", root, new Vector3(2.9f, 0f, 2.9f)).transform,
				"endPoint", Kit.Obj("MushroomEnd", root, new Vector3(2f, 1f, 3.4f), new Vector3(0f, -90f, 0f)).transform);
			return Kit.Add<BathRoomDiving>(Kit.Obj("Diving", root), "divingBoard", divingBoard, "mushRoom", mushRoom,
				"claimbingAnimationStartPoint", Kit.Obj("ClimbStart", root, new Vector3(2.6f, 0f, 2.9f), new Vector3(0f, 90f, 0f)).transform);
		}

		// Bath control: the pet's face colour, the water's warmth with its steam, the bubble valve at the front left, the hot-water bucket at the back left.
		private static BathRoomBathControl BathControl()
		{
			// The valve's collider and its input detector sit on the "Valve" part, while the
			// controller lives on a separate "BubbleValve" object. Its two bubble emitters use the
			// TapWaterSplash type.
			GameObject valve = Part("Valve", null, new Vector3(-2.6f, 0.3f, 0f), new Vector3(0.4f, 0.4f, 0.4f));
			Kit.Blank(valve);
			BathRoomBubbleController bubbles = Kit.Add<BathRoomBubbleController>(Kit.Obj("BubbleValve", root),
				"bubbleControllerInputDetector", valve.AddComponent<BathRoomInputDetector>(), "bubbleControllerObject", valve,
				"bubbles", new[] { Effect("Bubbles1", root, BathRoomEffectsType.TapWaterSplash, new Vector3(-1f, 0f, 1.5f)).GetComponent<EffectPlayer>(),
					Effect("Bubbles2", root, BathRoomEffectsType.TapWaterSplash, new Vector3(1f, 0f, 2.5f)).GetComponent<EffectPlayer>() });

			GameObject bucketObject = Kit.Obj("Bucket", root, new Vector3(-1.2f, 2f, 3.6f));
			GameObject handle = Part("BucketHandle", bucketObject, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f));
			Kit.Blank(handle);
			Part("BucketWaterCollider", bucketObject, Vector3.zero, new Vector3(0.3f, 0.2f, 0.3f));
			GameObject waterfall = Kit.Obj("Waterfall", bucketObject, new Vector3(0f, -1f, -0.2f));
			// The waterfall area lies on the pool surface under the bucket. Its NavMeshObstacle
			// puts it in the way of navigation.
			GameObject waterfallArea = Part("WaterfallArea", null, new Vector3(-1.2f, -0.25f, 3.4f), new Vector3(1.2f, 0.1f, 1.2f));
			waterfallArea.AddComponent<NavMeshObstacle>();
			// The water clips are start, a looping "loop", then end. The falling-water collider is
			// a 2-unit-tall box under the waterfall attach point.
			BathRoomBucket bucket = Kit.Add<BathRoomBucket>(bucketObject, "bucketAnimation", Legacy(Kit.Obj("BucketModel", bucketObject), "bucket:1"),
				"bucketInputDetector", handle.AddComponent<BathRoomInputDetector>(), "waterAnimation", Legacy(waterfall, "start:0.5", "~loop:1", "end:0.5"),
				"splashEffect", Effect("WaterfallSplash", root, BathRoomEffectsType.TapWaterSplash, new Vector3(0f, -1f, 0f)).GetComponent<EffectPlayer>(),
				"steamEffect", Effect("WaterfallSteam", waterfall, BathRoomEffectsType.TapWaterSplash, Vector3.zero).GetComponent<EffectPlayer>(),
				"waterfallAttachPoint", waterfall.transform, "waterfallArea", waterfallArea.AddComponent<BathRoomBucketWaterfallArea>(),
				"bucketWaterCollider", Part("BucketWaterFallCollider", waterfall, Vector3.zero, new Vector3(0.3f, 2f, 0.3f)).GetComponent<Collider>());

			ParticleSystem steam = Kit.Obj("Steam", root, new Vector3(0f, 0.2f, 2f)).AddComponent<ParticleSystem>();
			// The steam starts with zero emission.
			steam.emissionRate = 0f;
			return Kit.Add<BathRoomBathControl>(Kit.Obj("BathControl", root), "petFaceController", Kit.Obj("PetFace", root).AddComponent<BathRoomPetFaceController>(),
				"bucket", bucket, "waterLogic", Kit.Add<BathRoomWaterLogic>(Kit.Obj("WaterLogic", root), "steam", steam), "bubbleController", bubbles);
		}

		// The frog in the tree at the back left, with the tree hole's colliders that push dragged-in toys back out.
		private static BathRoomPlayingWithFrog Frog(Collider holePlane)
		{
			GameObject frog = Part("Frog", null, new Vector3(-2.1f, 2.2f, 3f), new Vector3(0.4f, 0.4f, 0.4f));
			frog.transform.eulerAngles = new Vector3(0f, 150f, 0f);
			frog.AddComponent<UnityInputDetectorBehaviour>();
			Rigidbody body = frog.AddComponent<Rigidbody>();
			body.useGravity = false;
			// With no gravity and every axis frozen, physics does not move the frog.
			body.constraints = RigidbodyConstraints.FreezeAll;
			Kit.Add<BathRoomJumpingAbility>(frog, "minY", 0f);
			Kit.Add<BathRoomFollowingTargetType>(frog, "type", BathRoomHeadFollowingTargetType.Frog);
			Animator animator = frog.AddComponent<Animator>();
			Kit.States(animator, 0, 1f, "Idle", "Croak", "Surprised", "Jump", "JumpToWater");
			// Swim is added separately as a looping clip, unlike the five states above.
			animator.AddState("Swim", Kit.Clip("Swim", 1f, true));
			// The tree pose is copied from the frog after it has been turned 150 degrees. The
			// hidden pose lies behind it, deeper in the tree.
			BathRoomFrog frogScript = Kit.Add<BathRoomFrog>(frog, "frogAnimator", animator, "frogRenderer", Kit.Blank(frog),
				"positionInTree", Kit.Obj("FrogInTree", root, frog.transform.position, frog.transform.eulerAngles).transform,
				"hidePositionInTree", Kit.Obj("FrogHidden", root, new Vector3(-2.4f, 2.2f, 3.3f)).transform);
			// The tree hole's drag plane is passed as a transform, with a box behind the hole as
			// its back collider.
			return Kit.Add<BathRoomPlayingWithFrog>(Kit.Obj("FrogGame", root), "treeHoleDraggingCollider", holePlane.transform,
				"treeHoleBackCollider", Part("TreeHoleBack", null, new Vector3(-2.6f, 2.3f, 3.3f), new Vector3(0.4f, 0.3f, 0.4f)).transform, "frog", frogScript);
		}

		// Grass on the right bank: shakes on a tap.
		private static void Grass()
		{
			GameObject grass = Part("Grass", null, new Vector3(3.2f, 0.3f, 0.3f), new Vector3(0.6f, 0.5f, 0.3f));
			Kit.Blank(grass);
			// The idle clip, listed first, is the default and loops. The names passed here must
			// match the clip names given to Legacy.
			Kit.Add<BathRoomGrass>(grass, "grassAnimation", Legacy(grass, "~grassIdle:1", "grassShake:1"), "idleAnimName", "grassIdle", "shakeAnimName", "grassShake");
		}
	}
}
