// The host's part: what every room scene shares (scenes.md §1): cameras, Room (RoomActivityController), Floor, pet, dock, map.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public class RoomCore
	{
		public GameObject room;
		public RoomActivityController controller;
		public Camera mainCamera;
		public Camera uiCamera;
		public SoundManager roomSounds;
		public Pet pet;
		public Dock dock;
		public UIMap map;
		private List<string> roomSoundNames;

		// The room's music (its RoomType name), cameras, Room, Floor (top at y 0), the pet at the origin, dock and map. roomSounds: the room manager's list;
		// petSounds: this room's pet sounds (the room's petSoundsContainer, added to the pet's own list); petStates: this room's pet clips.
		public static RoomCore Build(RoomType type, Vector3 cameraPosition, Vector3 cameraEuler, string[] roomSounds, string[] petSounds, params AnimationClip[] petStates)
		{
			RoomCore core = new RoomCore();
			core.uiCamera = UIBuilder.BuildCamera();
			Engine.resources["music/" + type] = new AudioClip(type.ToString());

			GameObject cameraObject = Kit.Obj("MainCamera", null, cameraPosition, cameraEuler);
			cameraObject.tag = "MainCamera";
			core.mainCamera = cameraObject.AddComponent<Camera>();
			core.mainCamera.fieldOfView = 40f;
			cameraObject.AddComponent<AudioListener>();
			SceneCameraManager cameraManager = Kit.Add<SceneCameraManager>(cameraObject, "dockCamera", core.uiCamera, "UICamera", core.uiCamera);

			// the bathroom has no floor (the pet swims where the water is tapped) and no controller: BathRoomMain takes its place (scenes.md §2)
			bool bathroom = type == RoomType.Bathroom;
			if (!bathroom)
			{
				GameObject floor = Kit.Obj("Floor", null, new Vector3(0f, -0.5f, 0f));
				floor.layer = LayerMask.NameToLayer("Ground");
				NavMesh.floors.Add(Kit.Box(floor, new Vector3(30f, 1f, 30f)));
			}

			core.room = Kit.Obj("Room");
			core.roomSoundNames = new List<string>(roomSounds);
			core.roomSounds = Kit.Sounds(Kit.Obj("RoomSounds", core.room), roomSounds);
			SoundDictionaryContainer petSoundsContainer = Kit.Obj("RoomPetSounds", core.room).AddComponent<SoundDictionaryContainer>();
			Kit.Sounds(petSoundsContainer, petSounds);
			core.pet = PetBuilder.Build(core.room, Vector3.zero, new string[0], petStates);
			core.dock = UIBuilder.BuildDock(core.uiCamera);
			core.map = UIBuilder.BuildMap(core.uiCamera, type);

			// Added last: its Awake initializes the pet, dock and map built above.
			if (bathroom)
			{
				return core;
			}
			core.controller = Kit.Add<RoomActivityController>(core.room, "cameraManager", cameraManager, "soundManager", core.roomSounds,
				"petSoundsContainer", petSoundsContainer, "dock", core.dock, "map", core.map, "pet", core.pet);
			return core;
		}

		// The RoomActivityData every activity needs, on go.
		public RoomActivityData Data(GameObject go, MoodStateType[] refusedMoodStates, params MoodDataObj[] rewards)
		{
			return Kit.Add<RoomActivityData>(go, "refusedMoodStates", refusedMoodStates ?? new MoodStateType[0], "rewards", rewards);
		}

		// A pose camera (read only for its pose and FOV; SceneCameraManager disables it).
		public Camera PoseCamera(string name, Vector3 position, Vector3 euler)
		{
			Camera camera = Kit.Obj(name, room, position, euler).AddComponent<Camera>();
			camera.fieldOfView = 40f;
			camera.gameObject.AddComponent<RoomCamera>();
			return camera;
		}

		// An activity GameObject under Room with its RoomActivityData and the activity T (fields as Kit.Add).
		public T Activity<T>(string name, MoodStateType[] refusedMoodStates, MoodDataObj[] rewards, params object[] fields) where T : RoomActivity
		{
			GameObject go = Kit.Obj(name, room);
			RoomActivityData data = Data(go, refusedMoodStates, rewards);
			T activity = go.AddComponent<T>();
			Kit.Set(activity, "activityData", data);
			Kit.Fields(activity, fields);
			return activity;
		}

		// The default activity "Default" (RoomDefaultActivity §1 fields, licking on; rewards = per-minute constant rewards),
		// plus the room's own fields; set as the room's default.
		public T DefaultActivity<T>(MoodDataObj[] rewards, Vector3 lickingCameraPosition, Vector3 lickingCameraEuler, Vector3 lickingPosition, params object[] fields) where T : RoomDefaultActivity
		{
			T activity = Activity<T>("Default", null, rewards, fields);
			GameObject go = activity.gameObject;

			GameObject holder = PetBuilder.RandomAnimations(go);

			GameObject lickTarget = Kit.Obj("LickTarget", pet.gameObject, new Vector3(0f, 0.4f, 0.3f));
			GameObject particles = Kit.Obj("LickingParticle", go);
			for (int i = 0; i < 3; i++)
			{
				Kit.Obj("Lick" + i, particles).AddComponent<ParticleSystem>().playOnAwake = false;
			}

			Kit.Fields(activity, "randomAnimationHolder", holder.transform, "tapEffect", TapEffect(go),
				"lickingWhileHappy", true, "lickingCamera", PoseCamera("LickingCamera", lickingCameraPosition, lickingCameraEuler),
				"petLickingTransform", lickTarget.transform, "lickingPosition", Kit.Obj("LickingPosition", go, lickingPosition).transform,
				"lickingParticle", particles.AddComponent<PetLickingParticle>());
			SetDefault(activity);
			return activity;
		}

		// The tap effect pool "TapEffect" under go (a floor tap shows it where the pet walks to), with the room sound "tapground".
		public EffectPlayerPool TapEffect(GameObject go)
		{
			GameObject tapEffect = Kit.Obj("TapEffect", go, new Vector3(0f, 0.01f, 0f));
			GameObject tapPlayer = Kit.Obj("TapEffectPlayer", tapEffect);
			tapPlayer.AddComponent<EffectPlayer>();
			Kit.Obj("TapParticles", tapPlayer).AddComponent<ParticleSystem>().playOnAwake = false;
			if (!roomSoundNames.Contains("tapground"))
			{
				roomSoundNames.Add("tapground");
				Kit.Sounds(roomSounds, roomSoundNames.ToArray());
			}
			return tapEffect.AddComponent<EffectPlayerPool>();
		}

		public void SetDefault(RoomActivity activity)
		{
			Kit.Set(controller, "defaultActivity", activity);
		}

		public void SetGlobal(List<RoomActivity> activities)
		{
			Kit.Set(controller, "gloabalActivities", activities);
		}
	}
}
