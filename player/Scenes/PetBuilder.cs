// The host's part: the pet and its mood, as every room scene holds them (scenes.md §1 "Pet", "Mood").
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static class PetBuilder
	{
		// The random idle animation states (pet Animator, base layer; each ends with OnRandomAnimationEnd and has a
		// pet sound of its name in lowercase): by mood, 0-1 energetic, 2-3 normal, 4 tired, 5 sick.
		public static readonly string[] randomIdles = { "IdleJump", "IdleSpin", "IdleLookAround", "IdleScratch", "IdleYawn", "IdleSneeze" };

		// The random idles that suit a mood state (for the room's MoodRandomAnimations.animationList).
		public static string[] RandomIdles(MoodStateType mood)
		{
			switch (mood)
			{
				case MoodStateType.Happiness_Energetic:
					return new[] { randomIdles[0], randomIdles[1] };
				case MoodStateType.Happiness_Tired:
					return new[] { randomIdles[4] };
				case MoodStateType.Happiness_Sick:
				case MoodStateType.Sick:
					return new[] { randomIdles[5] };
				default:
					return new[] { randomIdles[2], randomIdles[3] };
			}
		}

		// "RandomAnimations" under an activity: one MoodRandomAnimations per mood state with the random idles that suit it.
		public static GameObject RandomAnimations(GameObject activity)
		{
			GameObject holder = Kit.Obj("RandomAnimations", activity);
			foreach (MoodStateType mood in new[] { MoodStateType.Sick, MoodStateType.Happiness_Sick, MoodStateType.Happiness_Tired, MoodStateType.Happiness_Normal, MoodStateType.Happiness_Energetic })
			{
				Kit.Add<MoodRandomAnimations>(holder, "name", mood, "animationList", RandomIdles(mood));
			}
			return holder;
		}

		// Builds the pet "Pet" under room (with the Animator and its placeholder clips, Pet, PetStateMachine, NavMeshAgent,
		// attach points, head controller with PetHead + two PetEyes, PetEffectManager (flies, stars, shadow, footSoundPlayers), PetShadow,
		// ThinkingController with its bubble, its own SoundManager), and the mood object "Mood" (PetMoodManager + RewardManager,
		// children Happiness/Hunger/Hygiene with PetMoodStateMachine and their PetMoodBaseState children), per scenes.md §1.
		public static Pet Build(GameObject room, Vector3 position, string[] petSounds, params AnimationClip[] roomStates)
		{
			GameObject root = Kit.Obj("Pet", room, position);
			Animator animator = root.AddComponent<Animator>();
			AddStates(animator, roomStates);
			NavMeshAgent agent = Kit.Add<NavMeshAgent>(root, "speed", 1.2f, "stoppingDistance", 0.05f);

			// rig: Master (rest pose as the bathroom jump sets it) > Body > Head > eyes, mouth
			GameObject master = Kit.Obj("Master", root, Vector3.zero, new Vector3(0f, 90f, 0f));
			GameObject body = Kit.Obj("Body", master, new Vector3(0f, 0.3f, 0f), new Vector3(0f, -90f, 0f));
			GameObject head = Kit.Obj("Head", body, new Vector3(0f, 0.3f, 0.05f));
			GameObject eyeLeft = Kit.Obj("EyeL", head, new Vector3(-0.08f, 0.05f, 0.15f));
			GameObject eyeRight = Kit.Obj("EyeR", head, new Vector3(0.08f, 0.05f, 0.15f));
			GameObject mouth = Kit.Obj("Mouth", head, new Vector3(0f, -0.08f, 0.18f));
			SkinnedMeshRenderer bodyMesh = Kit.Obj("BodyMesh", root).AddComponent<SkinnedMeshRenderer>();
			bodyMesh.sharedMaterial = new Material(Shader.Find("Blank"));
			bodyMesh.sharedMaterial.name = "BodyMesh";
			Renderer headMesh = Kit.Blank(Kit.Obj("HeadMesh", head));
			Renderer closedEye = Kit.Blank(Kit.Obj("ClosedEye3", head));

			PetAttachPoints attachPoints = Kit.Add<PetAttachPoints>(root, "masterPoint", master.transform, "bodyPoint", body.transform,
				"headPoint", head.transform, "mouthPoint", mouth.transform, "leftEyePoint", eyeLeft.transform, "rightEyePoint", eyeRight.transform);
			PetRendererComponents renderers = Kit.Add<PetRendererComponents>(root, "head", headMesh, "closedEye3", closedEye);

			// head controller: PetHead, then the left and the right PetEyes
			GameObject look = Kit.Obj("HeadController", root);
			Kit.Add<PetHead>(look, "bone", head.transform);
			Kit.Add<PetEyes>(look, "bone", eyeLeft.transform);
			Kit.Add<PetEyes>(look, "bone", eyeRight.transform);
			PetHeadController headController = look.AddComponent<PetHeadController>();

			List<string> sounds = new List<string> { "shakehead", "lick", "fly", "foot", "stars" };
			sounds.AddRange(randomIdles.Select(name => name.ToLowerInvariant()));
			sounds.AddRange(petSounds ?? new string[0]);
			SoundManager soundManager = Kit.Sounds(Kit.Obj("PetSoundManager", root), sounds.Distinct().ToArray());

			GameObject shadowObject = Kit.Obj("Shadow", root);
			GameObject projector = Kit.Obj("Projector", shadowObject);
			PetShadow shadow = Kit.Add<PetShadow>(shadowObject, "projecter", projector.AddComponent<Projector>(), "shadowCenter", root.transform);
			GameObject light = Kit.Obj("ShadowLight", root, new Vector3(0.5f, 4f, 0.5f));

			GameObject effects = Kit.Obj("Effects", root);
			ParticleSystem flies = Kit.Obj("Flies", effects, new Vector3(0f, 0.8f, 0f)).AddComponent<ParticleSystem>();
			flies.playOnAwake = false;
			ParticleSystem stars = Kit.Obj("Stars", effects, new Vector3(0f, 0.8f, 0f)).AddComponent<ParticleSystem>();
			stars.playOnAwake = false;
			stars.loop = false;
			stars.duration = 1f;
			stars.startLifetime = 1f;
			PetFootSoundPlayer footLeft = Kit.Obj("FootL", body, new Vector3(-0.1f, -0.3f, 0f)).AddComponent<PetFootSoundPlayer>();
			PetFootSoundPlayer footRight = Kit.Obj("FootR", body, new Vector3(0.1f, -0.3f, 0f)).AddComponent<PetFootSoundPlayer>();
			PetEffectManager effectManager = Kit.Add<PetEffectManager>(effects, "stars", stars, "flies", flies, "shadow", shadow,
				"lightSourceForShadow", light.transform, "footSoundPlayers", new[] { footLeft, footRight });

			// thinking bubble over the head: one icon per RoomActivityType
			GameObject thinking = Kit.Obj("Thinking", root);
			GameObject bubble = Kit.Obj("ThinkingBubble", thinking, new Vector3(0f, 1f, 0f));
			foreach (RoomActivityType type in Enum.GetValues(typeof(RoomActivityType)))
			{
				Kit.Obj(type.ToString(), bubble);
			}
			ThinkingController thinkingController = Kit.Add<ThinkingController>(thinking, "thinkingBubble", bubble);

			PetMoodManager moodManager = BuildMood(room, new List<Renderer> { bodyMesh, headMesh });
			Pet pet = Kit.Add<Pet>(root, "moodManager", moodManager, "navMeshAgent", agent, "attachPoints", attachPoints,
				"renderers", renderers, "headController", headController, "thinkingController", thinkingController,
				"effectManager", effectManager, "animator", animator, "soundManager", soundManager);
			Kit.Add<PetStateMachine>(root, "pet", pet);
			Kit.Set(effectManager, "pet", pet);
			Kit.Set(moodManager, "pet", pet);
			return pet;
		}

		// The room clips that play on the facial layer: refusals (a room's own ShakeHead, with its own end event, replaces the shared one)
		// and the food room's excited look.
		private static readonly string[] facialStates = { "ShakeHead", "SwimShakeHead", "FloatingRefuse", "FacialExcitedLookLoop" };

		// Shared states on the base and facial layers, the room's states, and one layer per HappinessState (2..5).
		private static void AddStates(Animator animator, AnimationClip[] roomStates)
		{
			int baseLayer = PetAnimationNames.baseLayer;
			animator.AddState(PetAnimationNames.idle, Kit.Clip(PetAnimationNames.idle, 2f, true), baseLayer);
			animator.SetDefaultState(PetAnimationNames.idle, baseLayer);
			foreach (string name in new[] { PetAnimationNames.walk, PetAnimationNames.run, "BlendWalk", "BlendRun" })
			{
				animator.AddState(name, Kit.Clip(name, 1f, true), baseLayer);
			}
			animator.AddState("RunAndLick", Kit.Clip("RunAndLick", 3f, false, "0.8 OnAnimationEvent OnLicking",
				"1.5 OnAnimationEvent OnLicking", "2.2 OnAnimationEvent OnLicking", "end OnAnimationEvent OnRunAndLickEnd"), baseLayer);
			foreach (string name in new[] { "Tap1", "Tap2" })
			{
				animator.AddState(name, Kit.Clip(name, 1.2f, false, "end OnAnimationEvent OnTapAnimationFinish"), baseLayer);
			}
			foreach (string name in randomIdles)
			{
				animator.AddState(name, Kit.Clip(name, 3f, false, "end OnAnimationEvent OnRandomAnimationEnd"), baseLayer);
			}
			foreach (AnimationClip clip in roomStates)
			{
				animator.AddState(clip.name, clip, facialStates.Contains(clip.name) ? PetAnimationNames.facialLayer : baseLayer);
			}

			animator.AddState("FacialNone", Kit.Clip("FacialNone", 1f, true), PetAnimationNames.facialLayer);
			animator.SetDefaultState("FacialNone", PetAnimationNames.facialLayer);
			if (!roomStates.Any(clip => clip.name == "ShakeHead"))
			{
				animator.AddState("ShakeHead", Kit.Clip("ShakeHead", 1.2f, false, "end OnAnimationEvent OnRefuseAnimationEnd"), PetAnimationNames.facialLayer);
			}

			for (int i = 0; i < happinessStates.Length; i++)
			{
				string name = happinessStates[i].ToString();
				animator.AddState(name, Kit.Clip(name, 1f, true), HappinessLayer(i));
				animator.SetDefaultState(name, HappinessLayer(i));
			}
		}

		// Happiness states in child order (where ranges touch, the later one wins), their ranges and per-minute decay.
		private static readonly MoodStateType[] happinessStates = { MoodStateType.Happiness_Sick, MoodStateType.Happiness_Tired,
			MoodStateType.Happiness_Normal, MoodStateType.Happiness_Energetic };
		private static readonly float[,] happinessRanges = { { 0f, 2f }, { 2f, 4.5f }, { 4.5f, 7.5f }, { 7.5f, 10f } };
		private static readonly float[] happinessDecay = { -0.1f, -0.2f, -0.3f, -0.5f };

		private static int HappinessLayer(int index)
		{
			return 2 + index;
		}

		// "Mood" under room: PetMoodManager + RewardManager, the three mood machines (start values 0-10) and their states.
		private static PetMoodManager BuildMood(GameObject room, List<Renderer> affectRenderers)
		{
			GameObject mood = Kit.Obj("Mood", room);
			PetMoodManager moodManager = Kit.Add<PetMoodManager>(mood, "affectRenderers", affectRenderers);
			mood.AddComponent<RewardManager>();

			GameObject happiness = Machine(mood, Moods.Happiness, 6f);
			for (int i = 0; i < happinessStates.Length; i++)
			{
				HappinessState state = happinessStates[i] == MoodStateType.Happiness_Sick
					? State<HappinessSickState>(happiness, happinessStates[i].ToString(), happinessStates[i], happinessRanges[i, 0], happinessRanges[i, 1], happinessDecay[i])
					: State<HappinessState>(happiness, happinessStates[i].ToString(), happinessStates[i], happinessRanges[i, 0], happinessRanges[i, 1], happinessDecay[i]);
				Kit.Set(state, "animationLayerId", HappinessLayer(i));
			}

			GameObject hunger = Machine(mood, Moods.Hunger, 6f);
			State<BodySizeState>(hunger, "Thin", MoodStateType.Healthy, 0f, 4f, -0.3f);
			State<BodySizeState>(hunger, "Fat", MoodStateType.Healthy, 4f, 10f, -0.5f);

			GameObject hygiene = Machine(mood, Moods.Hygiene, 7f);
			Kit.Set(State<HygieneState>(hygiene, "Dirty", MoodStateType.Healthy, 0f, 3f, -0.3f), "hasFlies", true);
			State<HygieneState>(hygiene, "Clean", MoodStateType.Healthy, 3f, 10f, -0.4f);

			Kit.Set(moodManager, "stateMachines", new[] { happiness, hunger, hygiene }.Select(go => go.GetComponent<PetMoodStateMachine>()));
			return moodManager;
		}

		private static GameObject Machine(GameObject mood, Moods name, float start)
		{
			GameObject go = Kit.Obj(name.ToString(), mood);
			Kit.Add<PetMoodStateMachine>(go, "moodData", new MoodDataObj(name, start));
			return go;
		}

		// A mood state under its machine: range [min, max] of the machine's mood, which changes by perMinute while in it.
		private static T State<T>(GameObject machine, string objectName, MoodStateType name, float min, float max, float perMinute) where T : PetMoodBaseState
		{
			Moods mood = machine.GetComponent<PetMoodStateMachine>().moodData.name;
			GameObject go = Kit.Obj(objectName, machine);
			return Kit.Add<T>(go, "moodType", mood, "name", name, "moodRange", Kit.New(typeof(NewMoodRange), "_min", min, "_max", max),
				"affectedMoods", new List<MoodDataObj> { new MoodDataObj(mood, perMinute) });
		}
	}
}
