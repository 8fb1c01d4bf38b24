// The host's part: the main room (scenes.md §3): come-in (and the first-run egg scene), default activity with the snail, the panda toy,
// the bed (star toy, snot, eye cover), curtains, lamp, wind charm, and the dock's radio, feather and medicine.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Builds the main room scene in code on top of RoomCore.Build, which gets the sound lists and
	/// the pet's clips with their timed events. Build then registers the come-in activity and the
	/// default activity with the snail, and builds the panda toy and the first-run prefab. It
	/// builds the curtains before the bed, because the bed activity takes the curtain controller,
	/// then the lamp and the wind charm. Last come the three dock items, placed in slots on the
	/// dock's itemsPanel. Small helpers make a legacy Animation, a stopped particle system or a
	/// dock slot, and most builders end by handing objects to core.Activity as name/value pairs.
	/// </summary>
	public static class Mainroom
	{
		/// <summary>
		/// Handed to RoomCore.Build as the room's sound list, next to petSounds.
		/// </summary>
		private static readonly string[] roomSounds = { "petslidein", "petrollout", "snail", "kissheart", "climbonbed", "swingbedup", "swingbeddown",
			"snot", "startoy", "startoyfall", "movecurtain", "turnonlight", "turnofflight", "dreamcatcher", "radioontouch", "medicine" };
		private static readonly string[] petSounds = { "slidein", "outofshell", "hesitatewalk", "rubpanda", "climbtobed", "yawnonbed", "wakeup",
			"climboffbed", "sweetsleep", "tickled", "tickledstart", "tickledresult", "tickledend", "swallowmedicine" };
		/// <summary>
		/// These names are used twice: as pet clips in Build and in the radio's song lists, where
		/// song1 gets the first two and song2 the third. Both uses must hold the same names.
		/// </summary>
		private static readonly string[] dances = { "DanceShake", "DanceSpin", "DanceHop" };

		public static void Build()
		{
			// The three tickle clips are named from TickleAreaType's values through ToString, so
			// their names follow the enum. Events at 0 fire as each loop starts, and HugToywakeup,
			// which is 2.2 long, fires at 0.3, 1, 1.2 and 1.7.
			RoomCore core = RoomCore.Build(RoomType.Mainroom, new Vector3(0f, 3f, -7f), new Vector3(15f, 0f, 0f), roomSounds, petSounds,
				Kit.Clip(PetAnimationNames.slideIdle, 1f, true),
				Kit.Clip(PetAnimationNames.rotateToLand, 1.5f, false, "0.5 OnAnimationEvent PlayOutOfShellSound", "end OnAnimationEvent OnComeInRotateEnd"),
				Kit.Clip("SitInEgg", 1f, true),
				Kit.Clip("BreakEggOut", 2f, false, "end OnAnimationEvent OnBreakEggOutFinish"),
				Kit.Clip(PetAnimationNames.hesitateWalk, 1f, true),
				Kit.Clip("RubPanda", 3f, false, "end OnAnimationEvent OnRubPandaEnd"),
				Kit.Clip("ClimbToBed", 1.5f, false, "0.2 OnAnimationEvent DisableShadow", "end OnAnimationEvent OnClimbToBedEnd"),
				Kit.Clip("ToBed", 2f, false, "0.5 OnAnimationEvent OnShowCover", "1 OnAnimationEvent PlayYawnSound", "end OnAnimationEvent OnBed"),
				Kit.Clip("HestitateToBed", 3f, false, "1.5 OnAnimationEvent OnShowCover", "2 OnAnimationEvent PlayYawnSound", "end OnAnimationEvent OnBed"),
				Kit.Clip("Sleep", 2f, true, "1 OnAnimationEvent OnSleep"),
				Kit.Clip("HugToy", 1f, false),
				Kit.Clip("HugToySleepIdle", 2f, true, "1 OnAnimationEvent OnSleep"),
				Kit.Clip("SwipeUncomfortable", 1f, true),
				Kit.Clip("HugToyswipeUncomfortable", 1f, true),
				Kit.Clip("WakeUp", 2f, false, "0.8 OnAnimationEvent OnStartClimbOffBed", "1 OnAnimationEvent OnStartFollow",
					"1.5 OnAnimationEvent EnableShadow", "end OnAnimationEvent OnClimbOffBedEnd"),
				Kit.Clip("HugToywakeup", 2.2f, false, "0.3 OnAnimationEvent OnHugToyWakeUp", "1 OnAnimationEvent OnStartClimbOffBed",
					"1.2 OnAnimationEvent OnStartFollow", "1.7 OnAnimationEvent EnableShadow", "end OnAnimationEvent OnClimbOffBedEnd"),
				Kit.Clip(PetAnimationNames.startDance, 1f, false),
				Kit.Clip(dances[0], 2f, true), Kit.Clip(dances[1], 2f, true), Kit.Clip(dances[2], 2f, true),
				Kit.Clip(PetAnimationNames.endDance, 1f, false, "end OnAnimationEvent OnDanceEnd"),
				Kit.Clip(PetAnimationNames.toTickle, 1f, false, "end OnAnimationEvent OnIdleToTickleEnd"),
				Kit.Clip(TickleAreaType.TickleNone.ToString(), 1f, true),
				Kit.Clip(TickleAreaType.TickleNormal.ToString(), 1f, true, "0 OnAnimationEvent OnTickled"),
				Kit.Clip(TickleAreaType.WeakPoint.ToString(), 1f, true, "0 OnAnimationEvent OnTickled"),
				Kit.Clip(PetAnimationNames.rollOverTickle, 3f, false, "0.3 OnAnimationEvent OnTickledResultStart", "1 OnAnimationEvent OnTickledResultLoop",
					"1.8 OnAnimationEvent OnTickledResultLoop", "2.5 OnAnimationEvent OnTickledResultEnd", "end OnAnimationEvent OnTickleRollOverEnd"),
				Kit.Clip(PetAnimationNames.drinkMedicine, 2.5f, false, "0.8 OnAnimationEvent PlaySwallowSound", "1.5 OnAnimationEvent OnHeal",
					"end OnAnimationEvent OnSwallowMedicineEnd"));

			// Come-in: the pet slides in from the left along the path and lands at the origin (the landing moves it 0.8 to the left).
			LeanTweenPath comeInPath = Kit.Path("ComeInPath", core.room, new Vector3(-7f, 0.3f, 1f), new Vector3(-5f, 0.3f, 1f),
				new Vector3(-2f, 0.2f, 0.5f), new Vector3(0.8f, 0f, 0f));
			// The slider camera is posed from (-2, 2.5, -6) with angles (15, 15, 0).
			core.Activity<MainRoomComeInActivity>("ComeIn", null, null, "comeInPath", comeInPath,
				"sliderCameraPos", core.PoseCamera("SliderCamera", new Vector3(-2f, 2.5f, -6f), new Vector3(15f, 15f, 0f)));

			// Snail(core) runs inside the argument list, so the snail exists before the default
			// activity is made.
			core.DefaultActivity<MainRoomDefaultActivity>(new[] { new MoodDataObj(Moods.Happiness, 0.5f) },
				new Vector3(0f, 1.2f, -4.5f), new Vector3(10f, 0f, 0f), new Vector3(0f, 0f, -2.5f), "snail", Snail(core));

			// FirstTimePrefab runs on every build and stores its root under the resource key
			// prefab/FirstTimeStartActivity.
			Panda(core);
			FirstTimePrefab();

			// The curtains come before Bed because the bed activity receives this controller.
			MainRoomCurtainController curtains = Curtains(core);
			Bed(core, curtains);
			Lamp(core);
			// The charm's root holds MainRoomWindCharm, and its model child holds the legacy clips
			// with windCharmIdle first. A touch box hangs 0.3 below the root.
			GameObject charm = Kit.Obj("WindCharm", core.room, new Vector3(-1.8f, 2.4f, 3.5f));
			Idle(Kit.Obj("WindCharmModel", charm), Kit.Clip("windCharmIdle", 2f, true), Kit.Clip("windCharmTouch", 1.5f, false));
			Kit.Prop("WindCharmTouch", charm, new Vector3(0f, -0.3f, 0f), new Vector3(0.4f, 0.8f, 0.4f));
			Kit.Add<MainRoomWindCharm>(charm, "pet", core.pet);

			// Kit.Get reads the dock's itemsPanel value, and the cast throws if that value is not
			// a Transform. The three items take x -4, -2.5 and -1 on it.
			Transform slots = (Transform)Kit.Get(core.dock, "itemsPanel");
			Radio(core, slots);
			Feather(core, slots);
			Medicine(core, slots);
		}

		// A legacy Animation with these clips, playing the first at start.
		private static Animation Idle(GameObject go, params AnimationClip[] clips)
		{
			// clips[0] needs at least one clip, and each call here passes one or more. The first
			// clip becomes the default, which a legacy Animation plays at start while
			// playAutomatically is on, so the snot and medicine callers turn that off afterwards.
			Animation animation = go.AddComponent<Animation>();
			foreach (AnimationClip clip in clips)
			{
				animation.AddClip(clip, clip.name);
			}
			animation.clip = clips[0];
			return animation;
		}

		// A particle system (with the renderer its users toggle), not playing at start.
		private static ParticleSystem Particles(GameObject parent, string name)
		{
			// With playOnAwake off, the system stays idle until played. Kit.Blank gives the same
			// object its renderer.
			ParticleSystem particles = Kit.Obj(name, parent).AddComponent<ParticleSystem>();
			particles.playOnAwake = false;
			Kit.Blank(particles.gameObject);
			return particles;
		}

		// A dock item in its slot of the dock's panel: DockItem (+ Drag) with its own detector and collider.
		private static DockItem DockSlot(Transform slots, string name, float x)
		{
			// Each slot is a Prop of 0.8 by 0.8 by 0.2 at its x on the panel, and its DockItem
			// uses the detector that Kit.Prop added.
			GameObject go = Kit.Prop(name, slots.gameObject, new Vector3(x, 0f, 0f), new Vector3(0.8f, 0.8f, 0.2f));
			return Kit.Add<DockItem>(go, "inputDetector", go.GetComponent<UnityInputDetectorBehaviour>());
		}

		// The two curtains at the window (tap: close / open; both shade the walls' light).
		private static MainRoomCurtainController Curtains(RoomCore core)
		{
			GameObject walls = Kit.Obj("Walls", core.room, new Vector3(0f, 2.5f, 5.5f));
			// The walls' shared material is the one material passed to the controller as
			// curtainAffectedMaterials.
			Material light = Kit.Blank(walls).sharedMaterial;
			MainRoomCurtain[] curtains = new MainRoomCurtain[2];
			for (int i = 0; i < 2; i++)
			{
				// CurtainL is at x -1 and CurtainR at x 1, both 2.2 up at z 5.3. Each has Open and
				// Close states whose end events are OnOpened and OnClosed.
				GameObject curtain = Kit.Prop(i == 0 ? "CurtainL" : "CurtainR", core.room, new Vector3(i == 0 ? -1f : 1f, 2.2f, 5.3f), new Vector3(0.9f, 1.6f, 0.1f));
				Animator animator = curtain.AddComponent<Animator>();
				animator.AddState("Open", Kit.Clip("Open", 1f, false, "end OnOpened"));
				animator.AddState("Close", Kit.Clip("Close", 1f, false, "end OnClosed"));
				curtains[i] = Kit.Add<MainRoomCurtain>(curtain, "curtainAnimator", animator, "curtainRenderer", curtain.GetComponent<Renderer>(),
					"inputDetector", curtain.GetComponent<UnityInputDetectorBehaviour>());
			}
			// Each curtain is linked to the other only after both exist.
			Kit.Set(curtains[0], "curtainTwin", curtains[1]);
			Kit.Set(curtains[1], "curtainTwin", curtains[0]);
			return Kit.Add<MainRoomCurtainController>(Kit.Obj("Curtains", core.room), "curtains", curtains, "curtainAffectedMaterials", new[] { light });
		}

		private static void Lamp(RoomCore core)
		{
			GameObject lamp = Kit.Obj("Lamp", core.room, new Vector3(2.8f, 0f, 4f));
			// The switch box is 1.6 high and centred 0.8 up, so it reaches y 1.6. The light sits
			// just above it at 1.7.
			GameObject input = Kit.Prop("LampSwitch", lamp, new Vector3(0f, 0.8f, 0f), new Vector3(0.4f, 1.6f, 0.4f));
			Kit.Add<MainRoomLight>(lamp, "lightInput", input.GetComponent<UnityInputDetectorBehaviour>(),
				"lightRenderer", Kit.Blank(Kit.Obj("LampLight", lamp, new Vector3(0f, 1.7f, 0f))));
		}

		// The bed (tap: the pet goes to sleep; taps and drags rock it), the star toy beside it, the snot bubble and eye cover on the pet.
		private static void Bed(RoomCore core, MainRoomCurtainController curtains)
		{
			GameObject bed = Kit.Prop("Bed", core.room, new Vector3(-3.2f, 0f, 2.5f), new Vector3(1.4f, 0.4f, 2f));
			// The collider's centre is raised by 0.2, half the bed's 0.4 height.
			bed.GetComponent<BoxCollider>().center = new Vector3(0f, 0.2f, 0f);
			Animator animator = bed.AddComponent<Animator>();
			animator.AddState("Idle", Kit.Clip("Idle", 1f, true));
			// The climb state calls OnClimbToBedStart at its first frame and OnClimbToBedEnd at
			// its end.
			animator.AddState("ClimbToBed", Kit.Clip("ClimbToBed", 1.5f, false, "0 OnClimbToBedStart", "end OnClimbToBedEnd"));
			foreach (string sleep in new[] { "ToSleep", "HesitateToSleep" })
			{
				// Both sleep states loop over 2 and call OnBedUp at 0.5 and OnBedDown at 1.5, once
				// each per loop.
				animator.AddState(sleep, Kit.Clip(sleep, 2f, true, "0.5 OnBedUp", "1.5 OnBedDown"));
			}
			animator.AddState("ClimbOff", Kit.Clip("ClimbOff", 1f, false));
			UnityInputDetectorBehaviour detector = bed.GetComponent<UnityInputDetectorBehaviour>();
			// The single PetInBed transform serves both as the point the pet follows and as the
			// parent it is attached to.
			Transform inBed = Kit.Obj("PetInBed", bed).transform;
			MainRoomBed bedScript = Kit.Add<MainRoomBed>(bed, "animator", animator, "pet", core.pet, "inputDetector", detector,
				"petFollowTarget", inBed, "petAttachParent", inBed);
			// the pet lies in the bed at floor height (the climb animation does not move it here); the collider around it is inside
			// the bed's box: found by the star toy's ray, never the nearest hit of a tap
			GameObject onBed = Kit.Obj("PetOnBed", bed, new Vector3(0f, 0.2f, 0f));
			SphereCollider petOnBed = onBed.AddComponent<SphereCollider>();
			petOnBed.radius = 0.2f;
			petOnBed.isTrigger = true;

			// The pet must have a Master/Body/Head path; Find returns null otherwise, and the head
			// children below cannot be made.
			Transform head = core.pet.transform.Find("Master/Body/Head");
			// The snot object lives under the room, not the head. The head holds only SnotPoint,
			// 0.05 right, 0.05 down and 0.2 forward, which is given as attachPosition.
			GameObject snot = Kit.Obj("PetSnot", core.room);
			snot.layer = LayerMask.NameToLayer("NoPetReaction");
			Kit.Touchable(snot, new Vector3(0.25f, 0.25f, 0.25f));
			Kit.Blank(Kit.Obj("SnotBubble", snot));
			Particles(snot, "SnotPop");
			AnimationClip snotIn = Kit.Clip("snotin", 0.5f, false, "end OnSnotIn");
			AnimationClip snotOut = Kit.Clip("snotout", 0.3f, false);
			// Each localScale axis gets a straight line: snotin goes from 0 to 1 over 0.5, and
			// snotout from 1 to 0 over 0.3. Each curve is as long as its clip, and the empty path
			// targets the snot object itself.
			foreach (string axis in new[] { "x", "y", "z" })
			{
				snotIn.SetCurve("", typeof(Transform), "localScale." + axis, AnimationCurve.Linear(0f, 0f, 0.5f, 1f));
				snotOut.SetCurve("", typeof(Transform), "localScale." + axis, AnimationCurve.Linear(0f, 1f, 0.3f, 0f));
			}
			Animation snotAnimation = Idle(snot, Kit.Clip("snotidle", 1f, true), snotIn, Kit.Clip("snotloop", 1f, true), snotOut);
			// Idle made snotidle the default clip, so automatic play is turned off here.
			snotAnimation.playAutomatically = false;
			MainRoomPetSnot petSnot = Kit.Add<MainRoomPetSnot>(snot, "attachPosition", Kit.Obj("SnotPoint", head.gameObject, new Vector3(0.05f, -0.05f, 0.2f)).transform);
			// The eye cover sits on the head, 0.05 up and 0.16 forward.
			GameObject cover = Kit.Obj("EyeCover", head.gameObject, new Vector3(0f, 0.05f, 0.16f));
			Kit.Blank(cover);
			TotoEyeCover eyeCover = cover.AddComponent<TotoEyeCover>();

			GameObject star = Kit.Obj("StarToy", core.room, new Vector3(-2.3f, 0f, 3.7f));
			// starIdle comes first and so becomes the default. starUptoFloor plays hit sounds at
			// 0.4 and 0.7 before OnHitFloor.
			Idle(star, Kit.Clip("starIdle", 1f, true), Kit.Clip("hugToy", 1f, true),
				Kit.Clip("starUptoFloor", 1f, false, "0.4 PlayHitGroundSound1", "0.7 PlayHitGroundSound2", "end OnHitFloor"));
			GameObject touch = Kit.Prop("StarTouch", star, new Vector3(0f, 0.2f, 0f), new Vector3(0.4f, 0.4f, 0.2f));
			// The Drag is added bare and its plane, at y 0.8 over the bed area, is appended to its
			// colliders list.
			Drag drag = touch.AddComponent<Drag>();
			drag.colliders.Add(Kit.DragPlane("StarDragPlane", core.room, new Vector3(-3f, 0.8f, 2.5f), new Vector3(6f, 0.02f, 6f)));
			// StarOnBed is a child of the bed at (0.3, 0.6, 0.3). The toy also gets the PetOnBed
			// sphere and the bed's box.
			MainRoomToyStar toy = Kit.Add<MainRoomToyStar>(star, "onBedPosition", Kit.Obj("StarOnBed", bed, new Vector3(0.3f, 0.6f, 0.3f)).transform,
				"petOnBedCollider", petOnBed, "bedInputCollider", bed.GetComponent<BoxCollider>(),
				"inputDetector", touch.GetComponent<UnityInputDetectorBehaviour>());

			// The bed activity takes null where some activities take a MoodStateType array. Beside
			// its Happiness 1, it gets a oneTimeReward of Happiness 2. gotoBedPosition is 1.1 to
			// the right of the bed's x of -3.2 and turned -90 about y, facing -x toward the bed.
			core.Activity<MainRoomBedActivity>("BedActivity", null, new[] { new MoodDataObj(Moods.Happiness, 1f) }, "gotoBedInputDetector", detector,
				"gotoBedPosition", Kit.Obj("GoToBedPosition", core.room, new Vector3(-2.1f, 0f, 2.5f), new Vector3(0f, -90f, 0f)).transform,
				"bed", bedScript, "petSnot", petSnot, "bedCamera", core.PoseCamera("BedCamera", new Vector3(-0.8f, 2.6f, -1.5f), new Vector3(21f, -17f, 0f)),
				"oneTimeReward", new MoodDataObj(Moods.Happiness, 2f), "toy", toy, "curtainController", curtains, "eyeCover", eyeCover);
		}

		// The snail crawling along the back of the room: root moved on the path, Animator child, touchable body child.
		private static MainRoomSnail Snail(RoomCore core)
		{
			// The path runs along the back of the room, from x -3 to 3 at z 3 to 3.2, and the
			// snail's root starts at its first point.
			LeanTweenPath snailPath = Kit.Path("SnailPath", core.room, new Vector3(-3f, 0f, 3f), new Vector3(-1f, 0f, 3.2f),
				new Vector3(1f, 0f, 3.2f), new Vector3(3f, 0f, 3f));
			GameObject snail = Kit.Obj("Snail", core.room, new Vector3(-3f, 0f, 3f));
			Animator animator = Kit.Obj("SnailModel", snail).AddComponent<Animator>();
			Kit.States(animator, 0, 1f, "SnailWalk", "SnailJumpIntoShell", "SnailOutofShell", "Empty");
			GameObject body = Kit.Obj("SnailBody", snail, new Vector3(0f, 0.1f, 0f));
			body.layer = LayerMask.NameToLayer("NoPetReaction");
			Kit.Touchable(body, new Vector3(0.3f, 0.2f, 0.2f));
			// Kit.New builds one SnailMoveData from name/value pairs: the path, a time of 20, and
			// turns of 90 and -90 degrees about y. The array holds only this one entry.
			object move = Kit.New(typeof(SnailMoveData), "path", snailPath, "time", 20f, "localRotation", new Vector3(0f, 90f, 0f),
				"revertlocalRotation", new Vector3(0f, -90f, 0f));
			// snailRender is the renderer that Kit.Blank gives the body.
			return Kit.Add<MainRoomSnail>(snail, "moveDataList", new[] { move }, "snailRender", Kit.Blank(body));
		}

		// The radio (dock item "RadioItem", its in-room part "Radio"): the pet dances, each tap plays another song (Resources music/<song>).
		private static void Radio(RoomCore core, Transform slots)
		{
			DockItem item = DockSlot(slots, "RadioItem", -4f);
			GameObject radio = Kit.Obj("Radio", item.gameObject);
			Idle(Kit.Obj("RadioModel", radio), Kit.Clip("radioIdle", 1f, true), Kit.Clip("radioDance", 1f, true));
			GameObject body = Kit.Prop("RadioBody", radio, Vector3.zero, new Vector3(0.6f, 0.4f, 0.3f));
			// The radio is shown at (2.2, 0.3, 3), turned 200 about y, and is hidden 1.5 below the
			// floor at the same x and z. The music notes are a stopped particle child.
			MainRoomRadio radioScript = Kit.Add<MainRoomRadio>(radio, "dockItem", item,
				"RadioPosition", Kit.Obj("RadioPosition", core.room, new Vector3(2.2f, 0.3f, 3f), new Vector3(0f, 200f, 0f)).transform,
				"hidePosition", Kit.Obj("RadioHidePosition", core.room, new Vector3(2.2f, -1.5f, 3f)).transform, "musicParticle", Particles(radio, "MusicNotes"));
			// The two tap particle systems share one parent, whose MainRoomRadioParticleController
			// is added inside the Activity call below.
			GameObject tapParticles = Kit.Obj("RadioParticles", core.room);
			Particles(tapParticles, "Note1");
			Particles(tapParticles, "Note2");

			List<object> songs = new List<object>();
			// Each song registers a 30-long clip under music/song1 or music/song2. song1 lists
			// DanceShake and DanceSpin, and song2 lists only DanceHop.
			for (int i = 0; i < 2; i++)
			{
				string song = "song" + (i + 1);
				Engine.resources["music/" + song] = new AudioClip(song, 30f);
				songs.Add(Kit.New(typeof(SongInfoData), "songName", song, "animationList", i == 0 ? new[] { dances[0], dances[1] } : new[] { dances[2] }));
			}
			// The pet moves to (1.4, 0, 2.3), turned 49 about y.
			core.Activity<MainRoomRadioActivity>("RadioActivity", null, new[] { new MoodDataObj(Moods.Happiness, 2f) }, "songList", songs,
				"inputDetector", body.GetComponent<UnityInputDetectorBehaviour>(), "activityCamera", core.PoseCamera("RadioCamera", new Vector3(1.5f, 1.5f, -1f), new Vector3(15f, 10f, 0f)),
				"petMoveTarget", Kit.Obj("RadioPetPosition", core.room, new Vector3(1.4f, 0f, 2.3f), new Vector3(0f, 49f, 0f)).transform,
				"radio", radioScript, "tapParticles", tapParticles.AddComponent<MainRoomRadioParticleController>());
		}

		// The feather (dock item "FeatherItem", its part "Feather"): it flies to the pet, which stands to be tickled on the TickleArea's
		// head and body spheres and the weak point put at random in one of them.
		private static void Feather(RoomCore core, Transform slots)
		{
			DockItem item = DockSlot(slots, "FeatherItem", -2.5f);
			GameObject feather = Kit.Obj("Feather", item.gameObject);
			Idle(Kit.Obj("FeatherModel", feather), Kit.Clip("featherIdle", 1f, true), Kit.Clip("featherBrush", 0.5f, true));
			// The feather's drag plane is upright, 6 by 3 and thin along z, at z 0. The tip child
			// is the tickleBone, and the rotate centre sits on the dock item.
			MainRoomFeather featherScript = Kit.Add<MainRoomFeather>(feather, "dockItem", item,
				"target", Kit.Obj("FeatherPosition", core.room, new Vector3(1.3f, 0.8f, -0.1f)).transform,
				"dragCollider", Kit.DragPlane("FeatherDragPlane", core.room, new Vector3(0.5f, 1f, 0f), new Vector3(6f, 3f, 0.02f)),
				"tickleBone", Kit.Obj("FeatherTip", feather).transform, "rotateCenter", Kit.Obj("FeatherRotateCenter", item.gameObject).transform);

			GameObject area = Kit.Obj("TickleArea", core.room);
			// The weak point, head and body spheres are all made at TickleArea's origin, with
			// radii 0.1, 0.3 and 0.35.
			SphereCollider weakPoint = Kit.Obj("WeakPoint", area).AddComponent<SphereCollider>();
			weakPoint.radius = 0.1f;
			// the weak point's sparkle sits inside it (a second point to move the feather over)
			GameObject sparkle = Kit.Obj("WeakPointSparkle", weakPoint.gameObject, new Vector3(0.06f, 0.04f, 0f));
			Particles(sparkle, "Sparkle");
			// TickleExplode holds two stopped bursts and is passed by its transform.
			GameObject explode = Kit.Obj("TickleExplode", area);
			Particles(explode, "Burst1");
			Particles(explode, "Burst2");
			SphereCollider head = Kit.Obj("TickleHead", area).AddComponent<SphereCollider>();
			head.radius = 0.3f;
			SphereCollider body = Kit.Obj("TickleBody", area).AddComponent<SphereCollider>();
			body.radius = 0.35f;
			MainRoomFeatherTickleArea tickleArea = Kit.Add<MainRoomFeatherTickleArea>(area, "pet", core.pet, "weakPointArea", weakPoint.transform,
				"headCollider", head, "bodyCollider", body, "normalParticleTransform", sparkle.transform, "explodeParticleTransform", explode.transform);

			// The feather activity gets a cancelTime of 10. The pet stands at (0.5, 0, 0.5),
			// turned 180 to face -z.
			core.Activity<MainRoomFeatherActivity>("FeatherActivity", null, new[] { new MoodDataObj(Moods.Happiness, 2f) }, "feather", featherScript,
				"petTargetPos", Kit.Obj("FeatherPetPosition", core.room, new Vector3(0.5f, 0f, 0.5f), new Vector3(0f, 180f, 0f)).transform,
				"activityCamera", core.PoseCamera("FeatherCamera", new Vector3(0.9f, 1.2f, -2.2f), new Vector3(14f, -8f, 0f)), "tickleArea", tickleArea, "cancelTime", 10f);
		}

		// The medicine (dock item "MedicineItem", the bottle) and the spoon: only a sick pet takes it.
		private static void Medicine(RoomCore core, Transform slots)
		{
			DockItem item = DockSlot(slots, "MedicineItem", -1f);
			// pourmedicine is the only clip and would play at start, so automatic play is turned
			// off.
			Animation pour = Idle(Kit.Obj("BottleModel", item.gameObject), Kit.Clip("pourmedicine", 1f, false));
			pour.playAutomatically = false;
			// The pouring effect is a tk2dAnimatedSprite 0.5 below the bottle.
			GameObject effect = Kit.Obj("PouringEffect", item.gameObject, new Vector3(0f, -0.5f, 0f));
			Kit.Blank(effect);
			MainRoomMedicineBottle bottle = Kit.Add<MainRoomMedicineBottle>(item.gameObject,
				"bottlePosition", Kit.Obj("BottlePosition", core.room, new Vector3(-0.2f, 0.9f, 0.5f)).transform,
				"bottlePouringPosition", Kit.Obj("BottlePouringPosition", core.room, new Vector3(-0.4f, 1f, 0.6f)).transform,
				"inputDetector", item.inputDetector, "medicineAnimation", pour, "medicinePouringEffect", effect.AddComponent<tk2dAnimatedSprite>());

			// The head trigger has radius 0.15 and starts disabled. The same collider is given to
			// both the spoon and the activity.
			SphereCollider headCollider = Kit.Obj("MedicineHeadCollider", core.room, new Vector3(0f, 0f, 0.1f)).AddComponent<SphereCollider>();
			headCollider.radius = 0.15f;
			headCollider.isTrigger = true;
			headCollider.enabled = false;

			GameObject spoon = Kit.Prop("Spoon", core.room, new Vector3(1.2f, 0.6f, -0.8f), new Vector3(0.4f, 0.1f, 0.15f));
			Drag drag = spoon.AddComponent<Drag>();
			// The spoon's plane is upright, 4 by 2 and thin along z, at z 0.3.
			drag.colliders.Add(Kit.DragPlane("SpoonDragPlane", core.room, new Vector3(-0.6f, 0.8f, 0.3f), new Vector3(4f, 2f, 0.02f)));
			MainRoomMedicineSpoon spoonScript = Kit.Add<MainRoomMedicineSpoon>(spoon,
				"spoonPosition", Kit.Obj("SpoonPosition", core.room, new Vector3(0f, 0.6f, 0.3f)).transform,
				"spoonOnDrinkPosition", Kit.Obj("SpoonOnDrinkPosition", core.room, new Vector3(-0.8f, 0.55f, 0.45f)).transform, "petHeadCollider", headCollider);

			// This activity lists three moods, Happiness 3, Hunger 6 and Hygiene 6, the largest
			// values in this file.
			core.Activity<MainRoomMedicineActivity>("MedicineActivity", null,
				new[] { new MoodDataObj(Moods.Happiness, 3f), new MoodDataObj(Moods.Hunger, 6f), new MoodDataObj(Moods.Hygiene, 6f) }, "spoon", spoonScript, "bottle", bottle,
				"medicineCamera", core.PoseCamera("MedicineCamera", new Vector3(-0.6f, 1.3f, -1.6f), new Vector3(15f, 0f, 0f)),
				"petTargetPos", Kit.Obj("MedicinePetPosition", core.room, new Vector3(-0.8f, 0f, 0.8f), new Vector3(0f, 180f, 0f)).transform,
				"petHeadCollider", headCollider);
		}

		// The panda toy "Panda" (tap: the pet runs to it and rubs it) and its activity.
		private static void Panda(RoomCore core)
		{
			// The panda is turned -90 about y. Its pet point at x 1.7 is 0.8 short of it along x
			// and turned 90, facing +x toward it.
			GameObject panda = Kit.Obj("Panda", core.room, new Vector3(2.5f, 0f, 1.5f), new Vector3(0f, -90f, 0f));
			panda.layer = LayerMask.NameToLayer("NoPetReaction");
			// The box centre of 0.4 is half its 0.8 height.
			BoxCollider box = Kit.Box(panda, new Vector3(0.6f, 0.8f, 0.6f));
			box.center = new Vector3(0f, 0.4f, 0f);
			UnityInputDetectorBehaviour detector = panda.AddComponent<UnityInputDetectorBehaviour>();
			Animation animation = panda.AddComponent<Animation>();
			animation.AddClip(Kit.Clip("clickPanda", 0.5f, false), "clickPanda");
			animation.AddClip(Kit.Clip("rubPanda", 3f, false, "1 PlayKissHeart"), "rubPanda");
			animation.AddClip(Kit.Clip("idle", 1f, true), "idle");
			// idle becomes the default clip once all three clips are added.
			animation.clip = animation.GetClip("idle");
			ParticleSystem hearts = Kit.Obj("KissHeart", panda, new Vector3(0f, 0.8f, 0f)).AddComponent<ParticleSystem>();
			hearts.playOnAwake = false;
			Kit.Add<MainRoomPandaToy>(panda, "kissHeart", hearts);
			// Kit.Blank is applied last, after the toy component.
			Kit.Blank(panda);

			GameObject petPosition = Kit.Obj("PandaPetPosition", core.room, new Vector3(1.7f, 0f, 1.5f), new Vector3(0f, 90f, 0f));
			core.Activity<MainRoomPandaToyActivity>("PandaActivity", new[] { MoodStateType.Sick }, new[] { new MoodDataObj(Moods.Happiness, 1f) },
				"panda", panda.transform, "petWalkToPosition", petPosition.transform, "pandaInputDetector", detector,
				"toyObstacle", panda.AddComponent<NavMeshObstacle>());
		}

		// The first-run scene (Resources "prefab/FirstTimeStartActivity"): the panda brings the egg, taps break it, the pet comes out.
		private static void FirstTimePrefab()
		{
			// The root is built at the scene root. Its sound manager child holds the four egg
			// sounds and pandaclimb.
			GameObject root = Kit.Obj("FirstTimeStartActivity");
			SoundManager sounds = Kit.Sounds(Kit.Obj("FirstTimeSounds", root), "egg1", "egg2", "egg3", "egg4", "pandaclimb");

			// The camera and panda animations have a clip but do not play automatically.
			// cameraFirstTime lasts 4; pandaComeIn lasts 3, with PlaySound at 0.8 and PandaPutEgg
			// at 2.5.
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
			// The egg starts at zero scale. Its box is centred 0.5 up, half its height of 1.
			egg.transform.localScale = Vector3.zero;
			BoxCollider eggBox = Kit.Box(egg, new Vector3(0.8f, 1f, 0.8f));
			eggBox.center = new Vector3(0f, 0.5f, 0f);
			egg.AddComponent<UnityInputDetectorBehaviour>();
			Animation eggAnimation = egg.AddComponent<Animation>();
			// eggbreak1 to eggbreak3 are plain clips of 0.5. eggbreak4 fires OnChangePiece at 0.3,
			// PieceFall at 0.5 and OnAnimationFinish at its end.
			for (int i = 1; i <= 3; i++)
			{
				eggAnimation.AddClip(Kit.Clip("eggbreak" + i, 0.5f, false), "eggbreak" + i);
			}
			eggAnimation.AddClip(Kit.Clip("eggbreak4", 1.5f, false, "0.3 OnChangePiece", "0.5 PieceFall", "end OnAnimationFinish"), "eggbreak4");
			GameObject animationPiece = Kit.Obj("AnimationPiece", egg);
			Kit.Blank(animationPiece);
			GameObject physicsPiece = Kit.Obj("PhysicsPiece", egg, new Vector3(0f, 0.8f, 0f));
			physicsPiece.AddComponent<Rigidbody>();
			// The physics piece waits inactive, 0.8 up, with its Rigidbody.
			physicsPiece.SetActive(false);
			GameObject[] pieces = { Kit.Obj("Shell1", egg), Kit.Obj("Shell2", egg) };
			foreach (GameObject piece in pieces)
			{
				// Both shell pieces use the one EggShell material, which FirstTimeStartActivity
				// also gets as eggShellMaterial.
				Kit.Blank(piece).sharedMaterial = shell;
			}
			GameObject fakeEgg = Kit.Obj("FakeEgg", egg);
			FirstTimeSceneEgg sceneEgg = Kit.Add<FirstTimeSceneEgg>(egg, "animationPiece", animationPiece, "physicePiece", physicsPiece,
				"fakeEggRenderer", Kit.Blank(fakeEgg), "eggPieces", pieces, "soundManager", sounds);

			// RoomActivityData is added first so the next line can fetch it with GetComponent.
			Kit.Add<RoomActivityData>(root);
			Kit.Add<FirstTimeStartActivity>(root, "activityData", root.GetComponent<RoomActivityData>(), "panda", scenePanda, "egg", sceneEgg,
				"cameraAnimation", cameraAnimation, "cameraParent", cameraParent.transform, "eggShellMaterial", shell,
				"headCollider", Kit.Obj("HeadCollider", root).transform, "soundManager", sounds);
			// MakePrefab runs on the root before the root is stored under its resource key.
			Engine.MakePrefab(root);
			Engine.resources["prefab/FirstTimeStartActivity"] = root;
		}
	}
}
