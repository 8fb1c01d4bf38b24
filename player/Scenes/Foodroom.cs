// The host's part: the food room (scenes.md §5): come-in, default activity with food on the ground, birds and branch,
// drinking water, the sandwich, the ice cream and the dock food.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Builds the food room scene from code. RoomCore.Build makes the room, the pet and its clips
	/// with their timed events. Build then gives the pet's mouth a head trigger and crumb
	/// particles, and registers the come-in and default activities. Each helper creates its props
	/// under core.room, wires their components through name/value pairs and returns the activity
	/// that core.Activity registers. The water, sandwich, ice-cream and dock-food activities go
	/// into one list that the bird activity receives, so they and the default activity must exist
	/// before Birds runs; the bird activity is the only one passed to SetGlobal.
	/// </summary>
	public static class Foodroom
	{
		/// <summary>
		/// Handed to RoomCore.Build as the room's sound list, kept separate from petSounds, which
		/// follows it in the same call.
		/// </summary>
		private static readonly string[] roomSounds = { "petslidein", "petrollout", "birdflyshort", "birdflylong", "leaf", "waterout",
			"sandwishappear", "foodbacktodock", "sandwishrope", "salt", "lickicecream", "eatfood", "icecreamout", "eaticecream",
			"icecreambutton", "draweropen", "drawerclose" };
		private static readonly string[] petSounds = { "outofshell", "chewing", "swallowfood", "swallow", "happyaftereat", "sitchewing",
			"teasingfar", "jumpatfood", "refusetoeat" };

		public static void Build()
		{
			// The two vectors are a position and an angle triple, in the same form as the
			// core.PoseCamera calls below. Each Kit.Clip gets a name, a length, a loop flag and
			// event specs; each spec is a time within that length or "end", then a method and its
			// argument. Chewing, which is 2 long, calls OnChewing at 0.5 and 1, OnSwallowStart at
			// 1.4 and OnSwallowEnd at its end.
			RoomCore core = RoomCore.Build(RoomType.Foodroom, new Vector3(0f, 3f, -7f), new Vector3(15f, 0f, 0f), roomSounds, petSounds,
				Kit.Clip(PetAnimationNames.slideIdle, 1f, true),
				Kit.Clip(PetAnimationNames.rotateToLand, 1.5f, false, "0.3 OnAnimationEvent PlayOutOfShellSound",
					"0.9 OnAnimationEvent OnRotateToLandEnd", "end OnAnimationEvent OnComeInRotateEnd"),
				Kit.Clip(PetAnimationNames.chewing, 2f, false, "0.5 OnAnimationEvent OnChewing", "1 OnAnimationEvent OnChewing",
					"1.4 OnAnimationEvent OnSwallowStart", "end OnAnimationEvent OnSwallowEnd"),
				Kit.Clip("ChaseBirdJump", 1f, true, "0.2 OnAnimationEvent StartToTurn", "0.8 OnAnimationEvent EndToTurn"),
				Kit.Clip("StartWalkToWater", 1f, false, "end OnAnimationEvent OnStartWalkToWaterEnd"),
				Kit.Clip(PetAnimationNames.waitToDrink, 1f, true),
				Kit.Clip(PetAnimationNames.drinkWater, 1f, true),
				Kit.Clip("DrinkWaterEnd", 1f, false, "0.5 OnAnimationEvent OnDrinkWaterEnd", "end OnAnimationEvent OnDrinkWaterEndToGround"),
				Kit.Clip("RunToSit", 1f, false, "0.3 OnAnimationEvent OnStartTurnToSit", "end OnAnimationEvent OnRunToSit001End"),
				Kit.Clip(PetAnimationNames.sit, 1f, true),
				Kit.Clip(PetAnimationNames.expectBeforeEat, 1f, false, "0.1 OnAnimationEvent OnExpectBeforeEatStart", "end OnAnimationEvent OnExpectBeforeEatEnd"),
				Kit.Clip("Lick", 1f, true, "0.5 OnAnimationEvent OnLicking"),
				Kit.Clip(PetAnimationNames.sitChewing, 2f, false, "0.1 OnAnimationEvent OnChewingStart", "0.1 OnAnimationEvent OnSitChewing",
					"0.6 OnAnimationEvent OnChewing", "1.1 OnAnimationEvent OnChewing", "1.5 OnAnimationEvent OnSwallowStart", "end OnAnimationEvent OnSwallowEnd"),
				Kit.Clip("HappyAfterEatSandwich", 1.5f, false, "end OnAnimationEvent OnHappyAfterEatEnd"),
				Kit.Clip(PetAnimationNames.teasing, 1f, true, "0.2 OnAnimationEvent OnTeasing"),
				Kit.Clip("LickIceCream", 0.8f, true, "0.4 OnAnimationEvent OnLicking"),
				Kit.Clip("HappyAfterEat", 1.5f, false, "end OnAnimationEvent OnHappyAfterEatEnd"),
				Kit.Clip(PetAnimationNames.waitForFood, 0.5f, false, "end OnAnimationEvent OnEnterWaitForFoodEnd"),
				Kit.Clip("WaitForFoodEnd2", 0.5f, false, "end OnAnimationEvent OnWaitForFoodEnd2"),
				Kit.Clip("JumpAtFood", 0.8f, false, "0.4 OnAnimationEvent PlayBiteSound", "end OnAnimationEvent OnJumpAtFoodEnd"),
				Kit.Clip("JumpAtFoodEnd", 0.5f, false, "end OnAnimationEvent OnJumpToFoodEndAndStartToEat"),
				Kit.Clip(PetAnimationNames.refuseToEat, 1.5f, false, "end OnAnimationEvent OnRefuseToEatEnd"),
				Kit.Clip("FacialExcitedLookLoop", 1f, true));
			// Every later step that touches the pet uses this one instance from the core.
			Pet pet = core.pet;

			// the pet's head meets the food (a trigger with a kinematic body), its mouth shows the crumbs
			Transform mouth = pet.transform.Find("Master/Body/Head/Mouth");
			// The head trigger is a child of the mouth, so it moves with the head. Unity reports
			// trigger contacts only when one side has a Rigidbody, and isKinematic stops physics
			// from moving that body. Find returns null if the pet has no Master/Body/Head/Mouth
			// path, and mouth.gameObject then throws.
			GameObject head = Kit.Obj("PetHeadCollider", mouth.gameObject);
			SphereCollider headSphere = head.AddComponent<SphereCollider>();
			headSphere.radius = 0.25f;
			headSphere.isTrigger = true;
			head.AddComponent<Rigidbody>().isKinematic = true;
			head.AddComponent<PetHeadCollider>();
			// The particle system sits on a Crunches child under PetCrunches. Because playOnAwake
			// is off, it stays idle until code plays it.
			GameObject crunches = Kit.Obj("PetCrunches", mouth.gameObject);
			Kit.Obj("Crunches", crunches).AddComponent<ParticleSystem>().playOnAwake = false;
			crunches.AddComponent<PetCrunches>();

			// Come-in: the pet slides in from the left and lands at the origin, facing the camera.
			LeanTweenPath comeInPath = Kit.Path("ComeInPath", core.room, new Vector3(-7f, 0.3f, 1f), new Vector3(-5f, 0.3f, 1f),
				new Vector3(-2f, 0.2f, 0.5f), new Vector3(-0.8f, 0f, 0f));
			// After the name come a MoodStateType array and a MoodDataObj array, both null for the
			// come-in; the rest are field-name and value pairs. petStartPos is the path's first
			// point, (-7, 0.3, 1), and the slider camera is posed from (-2, 2.5, -6).
			core.Activity<FoodRoomComeInActivity>("ComeIn", null, null, "comeInPath", comeInPath,
				"sliderCameraPos", core.PoseCamera("SliderCamera", new Vector3(-2f, 2.5f, -6f), new Vector3(15f, -10f, 0f)),
				"petOriginalPos", Kit.Obj("PetOriginalPos", core.room).transform, "petStartPos", comeInPath.pts[0]);

			// Default: food on the floor is eaten unless the pet is sick.
			FoodRoomGround ground = GameObject.Find("Floor").AddComponent<FoodRoomGround>();
			// Floor, looked up just above, is not created in this file, so it must already exist.
			// GameObject.Find returns null for a missing or inactive object, and AddComponent
			// would then throw. The EatFoodOnGround marker gets data from core.Data carrying the
			// Sick state and a Hunger value of 1.
			GameObject eatFood = Kit.Obj("EatFoodOnGround", core.room);
			// The default activity is kept in a variable because Birds needs it for its
			// defaultActivity field.
			FoodRoomDefaultActivity defaultActivity = core.DefaultActivity<FoodRoomDefaultActivity>(new[] { new MoodDataObj(Moods.Happiness, 0.5f) },
				new Vector3(0f, 1.2f, -4.5f), new Vector3(10f, 0f, 0f), new Vector3(0f, 0f, -2.5f), "ground", ground,
				"eatFoodOnGroundData", core.Data(eatFood, new[] { MoodStateType.Sick }, new MoodDataObj(Moods.Hunger, 1f)));

			// Each helper runs here in list order and registers its activity with the core before
			// returning it. The same list becomes the birds' affectActivities.
			List<RoomActivity> affected = new List<RoomActivity> { Water(core), Sandwich(core, mouth), IceCream(core), DockFood(core) };
			FoodRoomBirdActivity birds = Birds(core, defaultActivity, affected);
			// Only the bird activity is passed as global; the four activities in affected are not.
			core.SetGlobal(new List<RoomActivity> { birds });
			// The branch is built last. Its centre x of -2.5 lies between the two nests that Birds
			// uses, at x -2.8 and -2.2, and it shares their z of 3.5.
			Branch(core);
		}

		// A draggable thing: Drag over the planes, with a touch box and a blank look on one GameObject.
		private static GameObject Draggable(string name, GameObject parent, Vector3 position, Vector3 size, params Collider[] planes)
		{
			// Kit.Prop supplies the touch box and the look. Draggable is used for the bread basket
			// and the plate, both on the sandwich's drag plane.
			GameObject go = Kit.Prop(name, parent, position, size);
			Kit.Add<Drag>(go, "colliders", planes, "autoStartAndStop", false);
			return go;
		}

		// The sandwich on the table at the right: the pet sits behind it, clips bring three ingredients on a rope,
		// salt and pepper shake over it, the plate gets dirty and is licked clean after the sandwich.
		private static FoodRoomSandwichActivity Sandwich(RoomCore core, Transform mouth)
		{
			// The table's detector, which Kit.Prop supplies, becomes the activity's
			// gameStartDetector, and the table also gets the NavMeshObstacle passed at the end.
			GameObject table = Kit.Prop("SandwichTable", core.room, new Vector3(2f, 0.2f, -0.4f), new Vector3(2f, 0.4f, 1f));
			// This one thin horizontal plane at y 0.55 is shared by the basket, the plate, the
			// sandwich and all three ingredients.
			BoxCollider plane = Kit.DragPlane("SandwichDragPlane", core.room, new Vector3(2f, 0.55f, 0f), new Vector3(8f, 0.01f, 6f));
			Color32 crumbs = new Color32(230, 180, 120, 255);

			GameObject basket = Draggable("BasketBread", core.room, new Vector3(1.3f, 0.5f, -0.2f), new Vector3(0.3f, 0.1f, 0.3f), plane);
			// The container sits at the table's x and z, (2, -0.4). The breads, the touch box and
			// the three final points are its children.
			GameObject sandwich = Kit.Obj("SandwichContainer", core.room, new Vector3(2f, 0.45f, -0.4f));
			GameObject bottom = Kit.Obj("BottomBread", sandwich);
			Kit.Box(bottom, new Vector3(0.5f, 0.06f, 0.5f));
			// Both bread models start with their renderers disabled, while the bottom bread keeps
			// its box. That box is later handed to each ingredient as breadCollider.
			Kit.Blank(Kit.Obj("BottomBreadModel", bottom)).enabled = false;
			GameObject top = Kit.Obj("TopBread", sandwich, new Vector3(0f, 0.15f, 0f));
			Kit.Blank(Kit.Obj("TopBreadModel", top)).enabled = false;
			GameObject touch = Kit.Obj("SandwichTouch", sandwich, new Vector3(0f, 0.08f, 0f));
			// NoPetReaction must be a defined layer: NameToLayer returns -1 for an unknown name,
			// and Unity accepts only layers 0 to 31. The touch box's collider starts disabled.
			touch.layer = LayerMask.NameToLayer("NoPetReaction");
			Kit.Touchable(touch, new Vector3(0.55f, 0.25f, 0.55f)).collider.enabled = false;
			touch.AddComponent<FoodRoomSandwichTouchPoint>();
			// The area runs from (0.8, 0, -1.5) to (3.2, 2, 1). That is 1.2 to each side of the
			// container's x of 2, 1.1 in front of its z of -0.4 and 1.4 behind it.
			Kit.Add<KeepInSquareArea>(sandwich, "areaCorner1", Kit.Obj("SandwichArea1", core.room, new Vector3(0.8f, 0f, -1.5f)).transform,
				"areaCorner2", Kit.Obj("SandwichArea2", core.room, new Vector3(3.2f, 2f, 1f)).transform);
			Kit.Add<Drag>(sandwich, "colliders", new[] { plane }, "autoStartAndStop", false);
			FoodRoomBasketBread basketBread = basket.AddComponent<FoodRoomBasketBread>();
			// The three final points lie within 0.05 of the container's origin, and the pet's
			// mouth is passed as petMouthPos.
			FoodRoomSandwichContainer container = Kit.Add<FoodRoomSandwichContainer>(sandwich, "bottomBread", bottom.transform, "topBread", top.transform,
				"dragPlane", plane, "pet", core.pet, "crunchesColor", crumbs, "basketBread", basketBread, "petMouthPos", mouth,
				"sandwichFinalPositions", new[] { Kit.Obj("Final1", sandwich, new Vector3(-0.05f, 0f, 0f)).transform,
					Kit.Obj("Final2", sandwich, new Vector3(0.05f, 0f, 0.03f)).transform, Kit.Obj("Final3", sandwich, new Vector3(0f, 0f, -0.05f)).transform });
			// The basket gets its reference to the container only here, after the container
			// exists, because the container's own fields already needed basketBread.
			Kit.Set(basketBread, "sandwich", container);

			GameObject plate = Draggable("SandwichPlate", core.room, new Vector3(2.75f, 0.42f, -0.3f), new Vector3(0.5f, 0.04f, 0.5f), plane);
			// The dirt renderer is a Blank child of the plate, and the plate component becomes the
			// activity's plate field.
			FoodRoomSandwichPlate sandwichPlate = Kit.Add<FoodRoomSandwichPlate>(plate, "dirtRenderer", Kit.Blank(Kit.Obj("PlateDirt", plate)));

			// the clips come along one path on the rope, one after the other, and stop when the first passes the stop point
			GameObject ingredients = Kit.Obj("Ingredients", core.room);
			// The path runs from x 5.5 to x 1.5 at height 1 while drifting from z -0.3 to z -0.9.
			// The stop point at x 1.9 lies between the third and fourth points.
			LeanTweenPath clipPath = Kit.Path("ClipPath", core.room, new Vector3(5.5f, 1f, -0.3f), new Vector3(4.2f, 1f, -0.5f),
				new Vector3(2.8f, 1f, -0.7f), new Vector3(1.5f, 1f, -0.9f));
			Transform stop = Kit.Obj("ClipStop", core.room, new Vector3(1.9f, 1f, -0.84f)).transform;
			for (int i = 0; i < 3; i++)
			{
				// Clip1 to Clip3 are all created at the same spot, the path's first point.
				GameObject clip = Kit.Obj("Clip" + (i + 1), ingredients, new Vector3(5.5f, 1f, -0.3f));
				GameObject model = Kit.Obj("Clip" + (i + 1) + "Model", clip);
				Kit.Blank(model);
				Animation animation = model.AddComponent<Animation>();
				// Each model's Animation gets the three clips under their own names, each 0.5 long
				// and not looping.
				foreach (string name in new[] { "clipShakeToStop", "clipopen", "clipclose" })
				{
					animation.AddClip(Kit.Clip(name, 0.5f, false), name);
				}
				// The ingredient hangs 0.2 below its clip and has its own Drag on the sandwich
				// plane.
				GameObject ingredient = Kit.Obj("Ingredient", clip, new Vector3(0f, -0.2f, 0f));
				Kit.Blank(ingredient);
				Kit.Add<Drag>(ingredient, "colliders", new[] { plane }, "autoStartAndStop", false);
				GameObject point = Kit.Obj("IngredientTouch", ingredient);
				point.layer = LayerMask.NameToLayer("NoPetReaction");
				// As with the sandwich, the ingredient's touch box is on NoPetReaction and starts
				// with its collider disabled.
				Kit.Touchable(point, new Vector3(0.25f, 0.1f, 0.25f)).collider.enabled = false;
				point.AddComponent<FoodRoomSandwichTouchPoint>();
				// The crumb colour steps with i: Clip1 gets (200, 60, 60), Clip2 (140, 120, 60)
				// and Clip3 (80, 180, 60), all within a byte. breadCollider is the bottom bread's
				// box from Kit.Box.
				Kit.Add<FoodRoomIngredient>(ingredient, "breadCollider", bottom.GetComponent<Collider>(), "sandwichContainer", container,
					"crunchesColor", new Color32((byte)(200 - 60 * i), (byte)(60 + 60 * i), 60, 255));
				// All three clip components share the one path and stop point, and each is given
				// its own model to turn.
				Kit.Add<FoodRoomSandwichClip>(clip, "clipPath", clipPath, "stopPos", stop, "clipModel", model.transform);
			}
			GameObject rope = Kit.Obj("Rope", ingredients, new Vector3(3.5f, 1.1f, -0.6f));
			Kit.Blank(rope);
			// The rope is built after the clips and is given only a move speed of 1 here; the
			// ingredient manager receives it.
			FoodRoomRope sandwichRope = rope.AddComponent<FoodRoomRope>();
			sandwichRope.moveSpeed = 1f;
			List<Material> materials = new List<Material>();
			// The three materials use the Blank shader and keep the order Ham, Cheese, Salad in
			// the list given to the manager.
			foreach (string name in new[] { "Ham", "Cheese", "Salad" })
			{
				materials.Add(new Material(Shader.Find("Blank")) { name = name });
			}
			FoodRoomIngredientManager manager = Kit.Add<FoodRoomIngredientManager>(ingredients, "clipMatericals", materials, "rope", sandwichRope);

			// Unlike the other drag planes, this one is thin along z, 6 wide and 4 high. It sits
			// at z -0.75, the same z as the condiments.
			BoxCollider upright = Kit.DragPlane("CondimentDragPlane", core.room, new Vector3(1.2f, 1f, -0.75f), new Vector3(6f, 4f, 0.01f));
			// The shared top limit at y 1.3 is 0.55 above the height the condiments start at.
			Transform topLimit = Kit.Obj("CondimentTopLimit", core.room, new Vector3(1.2f, 1.3f, -0.8f)).transform;
			FoodRoomCondiment[] condiments = new FoodRoomCondiment[2];
			for (int i = 0; i < 2; i++)
			{
				// With i 0 this makes Salt at x 0.9, and with i 1 Pepper at x 1.2.
				GameObject condiment = Kit.Obj(i == 0 ? "Salt" : "Pepper", core.room, new Vector3(0.9f + 0.3f * i, 0.75f, -0.75f));
				GameObject bottle = Kit.Prop("Bottle", condiment, Vector3.zero, new Vector3(0.12f, 0.25f, 0.12f));
				ParticleSystem grains = Kit.Obj("Grains", condiment).AddComponent<ParticleSystem>();
				grains.playOnAwake = false;
				Kit.Add<Drag>(condiment, "colliders", new[] { upright }, "autoStartAndStop", false);
				// The rotate centre sits 4 below the condiment, and the bottle's neck sits 0.15
				// along the bottle's local z.
				condiments[i] = Kit.Add<FoodRoomCondiment>(condiment, "condimentBottle", bottle.transform,
					"bottleNeck", Kit.Obj("Neck", bottle, new Vector3(0f, 0f, 0.15f)).transform, "condimentParticle", grains,
					"rotateCenter", Kit.Obj("RotateCenter", condiment, new Vector3(0f, -4f, 0f)).transform, "topLimit", topLimit, "pet", core.pet);
			}

			// The sit point is turned 180 degrees about y, so it faces -z toward SandwichCamera at
			// z -3.2. It lies 0.9 behind the table's centre (z 0.5 against -0.4), and the move
			// point is 0.4 further back.
			return core.Activity<FoodRoomSandwichActivity>("SandwichActivity", new[] { MoodStateType.Sick }, new[] { new MoodDataObj(Moods.Hunger, 2f) },
				"gameStartDetector", table.GetComponent<UnityInputDetectorBehaviour>(), "sandwichCamera", core.PoseCamera("SandwichCamera", new Vector3(2f, 2f, -3.2f), new Vector3(28f, 0f, 0f)),
				"sandwich", container, "ingredientManager", manager,
				"petMovePosition", Kit.Obj("SandwichPetMove", core.room, new Vector3(2f, 0f, 0.9f)).transform,
				"petSitPosition", Kit.Obj("SandwichPetSit", core.room, new Vector3(2f, 0f, 0.5f), new Vector3(0f, 180f, 0f)).transform,
				"PetReturnPosition", Kit.Obj("SandwichPetReturn", core.room, new Vector3(0.5f, 0f, 0.5f)).transform,
				"plate", sandwichPlate, "breadInBasket", basketBread, "condiments", condiments, "sandiwchObstacle", table.AddComponent<NavMeshObstacle>());
		}

		// The ice-cream machine at the left: buttons (ids 2, 3, 4 add up to the colour), the cone in the tray under the nozzle,
		// the drawer with two sprinkle bottles beside it.
		private static FoodRoomIceCreamActivity IceCream(RoomCore core)
		{
			// The tray, the holder and the string share x -2.2 and z -0.75 and stack upward at
			// 0.45, 0.5 and 0.85, below the machine at y 0.9.
			GameObject machine = Kit.Prop("IceCreamMachine", core.room, new Vector3(-2.2f, 0.9f, -0.3f), new Vector3(0.7f, 0.6f, 0.4f));
			Transform tray = Kit.Obj("IceCreamTray", core.room, new Vector3(-2.2f, 0.45f, -0.75f)).transform;
			GameObject holder = Kit.Obj("IceCreamHolder", core.room, new Vector3(-2.2f, 0.5f, -0.75f));
			GameObject stringObject = Kit.Obj("IceCreamString", core.room, new Vector3(-2.2f, 0.85f, -0.75f));
			Kit.Blank(stringObject);
			FoodRoomIceCreamString iceString = stringObject.AddComponent<FoodRoomIceCreamString>();

			// The ice cream is a child of the holder, so it starts there. It is made with Kit.Obj
			// rather than Kit.Prop, so its detector is added by hand.
			GameObject ice = Kit.Obj("IceCream", holder);
			ice.layer = LayerMask.NameToLayer("NoPetReaction");
			CapsuleCollider capsule = ice.AddComponent<CapsuleCollider>();
			// The capsule covers local y -0.1 to 0.3 (centre 0.1, height 0.4), and IceTop's box at
			// 0.32 sits just above it.
			capsule.center = new Vector3(0f, 0.1f, 0f);
			capsule.height = 0.4f;
			capsule.radius = 0.08f;
			ice.AddComponent<UnityInputDetectorBehaviour>();
			// The drag plane is at y 0.45, the tray's height.
			BoxCollider plane = Kit.DragPlane("IceCreamDragPlane", core.room, new Vector3(-1.8f, 0.45f, 0f), new Vector3(6f, 0.01f, 6f));
			Kit.Add<Drag>(ice, "colliders", new[] { plane }, "autoStartAndStop", false);
			// This area variant is used for the ice cream only. The area runs from x -3 to -0.5
			// and from z -1.5 to 1, around the holder at x -2.2, z -0.75.
			Kit.Add<KeepInSquareAreaNoFixedUpdate>(ice, "areaCorner1", Kit.Obj("IceCreamArea1", core.room, new Vector3(-3f, 0f, -1.5f)).transform,
				"areaCorner2", Kit.Obj("IceCreamArea2", core.room, new Vector3(-0.5f, 2f, 1f)).transform);
			GameObject model = Kit.Obj("IceCreamModel", ice, new Vector3(0f, 0.15f, 0f));
			Animation grow = model.AddComponent<Animation>();
			grow.AddClip(Kit.Clip("icecream", 1f, false), "icecream");
			SkinnedMeshRenderer iceMesh = model.AddComponent<SkinnedMeshRenderer>();
			iceMesh.sharedMaterial = new Material(Shader.Find("Blank"));
			// The mesh is eight points on one vertical line, each i times 0.03 up, with u equal to
			// i/7. For i 7, the point is at 0.21 with u 1.
			Vector3[] vertices = new Vector3[8];
			Vector2[] uv = new Vector2[8];
			for (int i = 0; i < 8; i++)
			{
				vertices[i] = new Vector3(0f, i * 0.03f, 0f);
				uv[i] = new Vector2(i / 7f, 0f);
			}
			iceMesh.sharedMesh = new Mesh { vertices = vertices, uv = uv };
			GameObject cone = Kit.Obj("ConeModel", ice);
			Kit.Blank(cone);
			// Grow plays on the model and rotate on a separate child, so the two legacy animations
			// run on different objects.
			Animation rotate = Kit.Obj("IceCreamRotate", ice).AddComponent<Animation>();
			rotate.AddClip(Kit.Clip("foodroomicecream", 1f, false), "foodroomicecream");
			GameObject iceTop = Kit.Obj("IceTop", ice, new Vector3(0f, 0.32f, 0f));
			Kit.Box(iceTop, new Vector3(0.16f, 0.04f, 0.16f));
			iceTop.AddComponent<FoodRoomIceCreamCollisionDetector>();
			// One material is shared by the FoodRoomIceCream component and the renderers of all
			// three buttons, so any change to it shows on every button at once.
			Material button = new Material(Shader.Find("Blank")) { name = "IceButton" };
			// There are seven colours, and the non-empty sets of the button ids 2, 3 and 4 have
			// seven different sums: 2, 3, 4, 5, 6, 7 and 9.
			FoodRoomIceCream iceCream = Kit.Add<FoodRoomIceCream>(ice, "pet", core.pet, "crunchesColor", new Color32(250, 240, 220, 255),
				"iceCreamColors", new[] { new Color32(255, 80, 80, 255), new Color32(120, 220, 90, 255), new Color32(240, 220, 200, 255),
					new Color32(240, 200, 60, 255), new Color32(250, 160, 150, 255), new Color32(190, 230, 170, 255), new Color32(200, 120, 200, 255) },
				"iceCreamModel", model.transform, "coneModel", cone.transform, "iceGrowAnimation", grow, "iceRotateAnimation", rotate,
				"iceCreamString", iceString, "iceCreamTray", tray,
				"iceCreamSprinklePos", Kit.Obj("IceCreamSprinklePos", core.room, new Vector3(-1.8f, 0.55f, -0.75f)).transform,
				"iceCreamHolder", holder.transform,
				"iceCreamEatPosition", Kit.Obj("IceCreamEatPos", core.room, new Vector3(-1.6f, 0.3f, -0.2f)).transform,
				"growSpeed", 0.4f, "normalTexture", new Texture2D(1, 1), "hightlightTexture", new Texture2D(1, 1), "buttonMaterial", button);

			for (int i = 0; i < 3; i++)
			{
				// The buttons sit 0.2 apart at x -2.4, -2.2 and -2.0, and button i gets id 2 + i.
				GameObject key = Kit.Prop("IceButton" + (i + 1), core.room, new Vector3(-2.4f + 0.2f * i, 1f, -0.55f), new Vector3(0.15f, 0.15f, 0.05f));
				key.GetComponent<Renderer>().sharedMaterial = button;
				Kit.Add<FoodRoomIceCreamButton>(key, "Id", 2 + i, "iceCream", iceCream);
			}

			// The sprinkle template is made at the scene root and turned into a prefab. It has a
			// non-kinematic Rigidbody and a sphere of radius 0.015, and both bottles reference
			// this one object.
			GameObject sprinkle = Kit.Obj("Sprinkle");
			sprinkle.AddComponent<Rigidbody>();
			sprinkle.AddComponent<SphereCollider>().radius = 0.015f;
			sprinkle.AddComponent<FoodRoomSprinkle>();
			Kit.Blank(sprinkle);
			Engine.MakePrefab(sprinkle);
			// The drawer starts at the same point as DrawerClosed. DrawerOpen is 0.3 further along
			// -z, toward the camera side.
			GameObject drawer = Kit.Obj("IceCreamDrawer", core.room, new Vector3(-1.3f, 0.6f, -0.8f));
			for (int i = 0; i < 2; i++)
			{
				// Both bottles get the same sprinkle point, (-1.8, 1.2, -0.75), turned 180 degrees
				// about x. That point is 0.65 straight above the ice cream's sprinkle position at
				// y 0.55.
				GameObject bottle = Kit.Prop("SprinkleBottle" + (i + 1), drawer, new Vector3(-0.1f + 0.2f * i, 0f, 0f), new Vector3(0.1f, 0.2f, 0.1f));
				Kit.Add<FoodRoomSprinkleBottle>(bottle, "sprinklePosition", Kit.Obj("SprinklePosition" + (i + 1), core.room, new Vector3(-1.8f, 1.2f, -0.75f), new Vector3(180f, 0f, 0f)).transform,
					"bottleNeck", Kit.Obj("Neck", bottle, new Vector3(0f, 0.1f, 0f)).transform, "sprinklePrefab", sprinkle);
			}
			FoodRoomIceCreamDrawer iceDrawer = Kit.Add<FoodRoomIceCreamDrawer>(drawer, "openPosition", Kit.Obj("DrawerOpen", core.room, new Vector3(-1.3f, 0.6f, -1.1f)).transform,
				"closePosition", Kit.Obj("DrawerClosed", core.room, new Vector3(-1.3f, 0.6f, -0.8f)).transform);

			// The pet waits at (-1.6, 0, 0.2), turned to face -z, and returns to (-0.5, 0, 0.5).
			return core.Activity<FoodRoomIceCreamActivity>("IceCreamActivity", new[] { MoodStateType.Sick }, new[] { new MoodDataObj(Moods.Happiness, 1.5f), new MoodDataObj(Moods.Hunger, 1f) },
				"gameStartDetector", machine.GetComponent<UnityInputDetectorBehaviour>(), "iceCreamCamera", core.PoseCamera("IceCreamCamera", new Vector3(-1.9f, 1.8f, -2.8f), new Vector3(25f, 0f, 0f)),
				"iceCream", iceCream, "drawer", iceDrawer,
				"petWaitPosition", Kit.Obj("IceCreamPetWait", core.room, new Vector3(-1.6f, 0f, 0.2f), new Vector3(0f, 180f, 0f)).transform,
				"petReturnPosition", Kit.Obj("IceCreamPetReturn", core.room, new Vector3(-0.5f, 0f, 0.5f)).transform);
		}

		// The food in the dock (a DockItem that is also a FoodItem) and the piece that drops to the ground when it is let go.
		private static FoodRoomDockFoodActivity DockFood(RoomCore core)
		{
			// The dock must have a DockPanel child, since Find returns null otherwise. The item's
			// kinematic Rigidbody is not moved by gravity or collisions.
			GameObject item = Kit.Prop("FoodDockItem", core.dock.transform.Find("DockPanel").gameObject, new Vector3(-4f, 0f, -0.5f), new Vector3(0.4f, 0.4f, 0.4f));
			item.AddComponent<Rigidbody>().isKinematic = true;
			// This is the only Drag in the file that leaves autoStartAndStop unset. Its plane is
			// 12 by 12 at y 0.75.
			Kit.Add<Drag>(item, "colliders", new[] { Kit.DragPlane("FoodDragPlane", core.room, new Vector3(0f, 0.75f, 0f), new Vector3(12f, 0.01f, 12f)) });
			Kit.Add<DockItem>(item, "inputDetector", item.GetComponent<UnityInputDetectorBehaviour>());
			// Both the dock item and the ground piece carry FoodItem.
			item.AddComponent<FoodItem>();

			// The ground piece is a box with a non-kinematic Rigidbody. It is turned into a prefab
			// and passed as groundFood.
			GameObject piece = Kit.Obj("FoodPiece");
			Kit.Box(piece, new Vector3(0.2f, 0.2f, 0.2f));
			piece.AddComponent<Rigidbody>();
			piece.AddComponent<FoodItem>();
			Kit.Blank(piece);
			Engine.MakePrefab(piece);

			return core.Activity<FoodRoomDockFoodActivity>("DockFoodActivity", new[] { MoodStateType.Sick }, new[] { new MoodDataObj(Moods.Hunger, 1.5f) },
				"foodItem", item.GetComponent<DockItem>(), "groundFood", piece);
		}

		// The birds on the branch (FoodRoomBirdActivity: birds are its children), a global activity.
		private static FoodRoomBirdActivity Birds(RoomCore core, FoodRoomDefaultActivity defaultActivity, List<RoomActivity> affected)
		{
			GameObject returnObject = Kit.Obj("BirdReturn", core.room, new Vector3(1.5f, 2f, 2f));
			// The return box at (1.5, 2, 2) is also the end point of each bird's play path.
			BoxCollider returnCollider = Kit.Box(returnObject, new Vector3(0.6f, 0.6f, 0.6f), true);
			// The activity is created before the birds because they are parented to its
			// GameObject.
			FoodRoomBirdActivity activity = core.Activity<FoodRoomBirdActivity>("Birds", new[] { MoodStateType.Sick }, new[] { new MoodDataObj(Moods.Happiness, 1f) },
				"defaultActivity", defaultActivity, "petStandPosition", Kit.Obj("BirdPetPosition", core.room, new Vector3(-1f, 0f, 1.5f)).transform,
				"affectActivities", affected);
			for (int i = 0; i < 2; i++)
			{
				// The nests are 0.6 apart, at (-2.8, 2.4, 3.5) and (-2.2, 2.4, 3.5).
				Vector3 nest = new Vector3(-2.8f + 0.6f * i, 2.4f, 3.5f);
				GameObject bird = Kit.Prop("Bird" + (i + 1), activity.gameObject, nest, new Vector3(0.3f, 0.3f, 0.3f));
				bird.AddComponent<Rigidbody>().isKinematic = true;
				Animator animator = Kit.Obj("Bird" + (i + 1) + "Model", bird).AddComponent<Animator>();
				Kit.States(animator, 0, 1f, "Idle", "Fly");
				// The busy path is all relative to the nest; for Bird1 it runs (-2.8, 2.7, 3.5),
				// (-3.8, 3.6, 3.5), (-1.8, 3.6, 3.5), (-2.8, 2.9, 3.5). The play path adds the
				// nest only to its first point, which is (-2.5, 1.8, 3) for Bird1. Its two middle
				// points are fixed room positions shared by both birds, and it ends at the return
				// box.
				Kit.Add<FoodRoomBird>(bird, "pet", core.pet,
					"birdBusyPath", Kit.Path("BirdBusyPath" + (i + 1), core.room, nest + new Vector3(0f, 0.3f, 0f), nest + new Vector3(-1f, 1.2f, 0f),
						nest + new Vector3(1f, 1.2f, 0f), nest + new Vector3(0f, 0.5f, 0f)),
					"birdPlayPath", Kit.Path("BirdPlayPath" + (i + 1), core.room, nest + new Vector3(0.3f, -0.6f, -0.5f), new Vector3(-1f, 0.8f, 0.5f),
						new Vector3(1f, 0.8f, 0.5f), returnObject.transform.position),
					"returnCollider", returnCollider);
			}
			return activity;
		}

		// The branch the birds sit on: a tap drops leaves (Leaf children with particles).
		private static void Branch(RoomCore core)
		{
			GameObject branch = Kit.Prop("Branch", core.room, new Vector3(-2.5f, 2.2f, 3.5f), new Vector3(1.6f, 0.2f, 0.3f));
			for (int i = 0; i < 2; i++)
			{
				// The leaves sit at local x -0.5 and 0.5, 0.1 below the branch, and each gets Leaf
				// after its particle child exists.
				GameObject leaf = Kit.Obj("Leaf" + (i + 1), branch, new Vector3(-0.5f + i, -0.1f, 0f));
				Kit.Obj("LeafParticles", leaf).AddComponent<ParticleSystem>().playOnAwake = false;
				leaf.AddComponent<Leaf>();
			}
			// FoodRoomBranch is added once both leaves are children.
			branch.AddComponent<FoodRoomBranch>();
		}

		// The water bottle: tap it and the pet goes to drink; holding the bottle lets water out.
		private static FoodRoomDrinkWaterManager Water(RoomCore core)
		{
			// The bottle stands at (2.6, 1, 3) and plays its two looping clips on a model child.
			// The water drop hangs 0.5 below it.
			GameObject bottle = Kit.Prop("WaterBottle", core.room, new Vector3(2.6f, 1f, 3f), new Vector3(0.4f, 0.8f, 0.4f));
			Animation animation = Kit.Obj("BottleModel", bottle).AddComponent<Animation>();
			animation.AddClip(Kit.Clip("foodroomwateridle", 1f, true), "foodroomwateridle");
			animation.AddClip(Kit.Clip("foodroomwater", 1f, true), "foodroomwater");
			ParticleSystem bubbles = Kit.Obj("Bubbles", bottle).AddComponent<ParticleSystem>();
			bubbles.playOnAwake = false;
			GameObject drop = Kit.Obj("WaterDrop", bottle, new Vector3(0f, -0.5f, 0f));
			Kit.Obj("WaterParticles", drop).AddComponent<ParticleSystem>().playOnAwake = false;
			// The drop's component is created inline and passed as water.
			Kit.Add<FoodRoomWaterBottle>(bottle, "bubbleParticle", bubbles, "water", drop.AddComponent<FoodRoomWaterDrop>(), "waterAnimation", animation);

			// WaterPetTarget (2.2, 0, 2.2) and WaterPetDrink (2.45, 0, 2.6) are both turned 30
			// degrees about y. The drink point is 0.25 further along x and 0.4 further along z,
			// toward the bottle, and the pet returns to (1, 0, 0.5).
			return core.Activity<FoodRoomDrinkWaterManager>("Water", new[] { MoodStateType.Sick }, new[] { new MoodDataObj(Moods.Hunger, 1f) },
				"drinkWaterCamera", core.PoseCamera("DrinkWaterCamera", new Vector3(1.5f, 1.8f, -0.5f), new Vector3(15f, 20f, 0f)),
				"WaterBottleInputDetector", bottle.GetComponent<UnityInputDetectorBehaviour>(), "waterBottle", bottle.GetComponent<FoodRoomWaterBottle>(),
				"PetTargetPosition", Kit.Obj("WaterPetTarget", core.room, new Vector3(2.2f, 0f, 2.2f), new Vector3(0f, 30f, 0f)).transform,
				"PetDrinkWaterPosition", Kit.Obj("WaterPetDrink", core.room, new Vector3(2.45f, 0f, 2.6f), new Vector3(0f, 30f, 0f)).transform,
				"PetOriginalPosition", Kit.Obj("WaterPetReturn", core.room, new Vector3(1f, 0f, 0.5f)).transform,
				"waterObstacle", bottle.AddComponent<NavMeshObstacle>());
		}
	}
}
