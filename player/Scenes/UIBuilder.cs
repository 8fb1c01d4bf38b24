// The host's part: the UI every room shares (scenes.md §1 Dock, Map): the UI camera, the dock and the map, far from the room.
using UnityEngine;

namespace Player
{
	public static class UIBuilder
	{
		// The UI camera sees 13.3 x 10 units around (1000, 0); the dock and map sit 10-12 units in front of it.
		private static readonly Vector3 origin = new Vector3(1000f, 0f, 0f);

		// The UI camera "UICamera" (orthographic, depth 1, far from the room, looking +z), untagged.
		public static Camera BuildCamera()
		{
			return OrthoCamera("UICamera", null, origin, 1f);
		}

		// A camera drawn over those of lower depth (it clears depth only): orthographic, 13.3 x 10 units, looking +z.
		public static Camera OrthoCamera(string name, GameObject parent, Vector3 position, float depth)
		{
			Camera camera = Kit.Obj(name, parent, position).AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 5f;
			camera.depth = depth;
			camera.clearFlags = CameraClearFlags.Depth;
			return camera;
		}

		// "Dock" at the bottom of the UI camera's view, behind the map: button at the right, the items panel slides up from below.
		public static Dock BuildDock(Camera uiCamera)
		{
			GameObject dock = Kit.Obj("Dock", null, uiCamera.transform.position + new Vector3(0f, -4f, 12f));
			GameObject button = Kit.Obj("DockButton", dock, new Vector3(5.5f, 0f, -0.5f));
			button.layer = LayerMask.NameToLayer("NoPetReaction");
			UnityInputDetectorBehaviour buttonInput = Kit.Touchable(button, new Vector3(1.5f, 1.5f, 0.2f));
			Kit.Blank(button);
			GameObject panel = Kit.Obj("DockPanel", dock, new Vector3(0f, -3f, 0f));
			GameObject shown = Kit.Obj("DockShown", dock);
			GameObject closed = Kit.Obj("DockClosed", dock, new Vector3(0f, -3f, 0f));
			return Kit.Add<Dock>(dock, "buttonInput", buttonInput, "itemsPanel", panel.transform,
				"shownPosition", shown.transform, "closedPosition", closed.transform);
		}

		// "Map" in front of the UI camera. The scroll hangs from the top: scrolled down (y 0) it fills the view,
		// scrolled up (y 8) only its toggle shows at the top, moved out (y 12) nothing shows.
		public static UIMap BuildMap(Camera uiCamera, RoomType roomType)
		{
			GameObject map = Kit.Obj("Map", null, uiCamera.transform.position + new Vector3(0f, 0f, 10f));

			GameObject backgroundObject = Kit.Obj("MapBackground", map);
			backgroundObject.layer = LayerMask.NameToLayer("NoPetReaction");
			BoxCollider backgroundCollider = Kit.Box(backgroundObject, new Vector3(14f, 10f, 0.1f));
			UIMapBackground background = Kit.Add<UIMapBackground>(backgroundObject,
				"backgroundRenderer", Kit.Blank(backgroundObject), "backgroundCollider", backgroundCollider);

			GameObject scrollObject = Kit.Obj("MapScroll", map, new Vector3(0f, 12f, 0f));
			Animator iconAnimator = scrollObject.AddComponent<Animator>();
			iconAnimator.AddState("Idle", Kit.Clip("Idle", 1f, true));
			iconAnimator.AddState("Shake", Kit.Clip("Shake", 0.5f, false));
			iconAnimator.AddState("Swing", Kit.Clip("Swing", 1f, false, "end OnRandomHintAnimationComplete"));
			iconAnimator.AddState("Rotate", Kit.Clip("Rotate", 1f, false, "end OnRandomHintAnimationComplete"));
			iconAnimator.SetDefaultState("Idle");
			ParticleSystem iconParticles = Kit.Obj("MapIconParticles", scrollObject, new Vector3(0f, -4f, -1f)).AddComponent<ParticleSystem>();
			iconParticles.playOnAwake = false;
			UIMapScroll scroll = Kit.Add<UIMapScroll>(scrollObject, "iconAnimator", iconAnimator, "iconParticles", iconParticles);

			UIMapInput home = MapInput<UIMapInput>("MapHome", scrollObject, new Vector3(-5f, 3.5f, -1f));
			UIMapInput close = MapInput<UIMapInput>("MapClose", scrollObject, new Vector3(5f, 3.5f, -1f));
			UIMapInput toggle = MapInput<UIMapInput>("MapToggle", scrollObject, new Vector3(0f, -4f, -1f));
			UIMapRoomInput[] rooms =
			{
				RoomInput("MapMainroom", scrollObject, new Vector3(-2.5f, 1.5f, -1f), RoomType.Mainroom),
				RoomInput("MapBathroom", scrollObject, new Vector3(2.5f, 1.5f, -1f), RoomType.Bathroom),
				RoomInput("MapFoodroom", scrollObject, new Vector3(-2.5f, -1.5f, -1f), RoomType.Foodroom),
				RoomInput("MapPlayroom", scrollObject, new Vector3(2.5f, -1.5f, -1f), RoomType.Playroom)
			};
			// The unrolled paper behind the buttons: still hit by the UI ray in the frame a button hides the map (the room ignores that tap).
			// Out of view once scrolled up.
			GameObject paper = Kit.Obj("MapPaper", scrollObject, new Vector3(0f, 0.75f, -0.5f));
			paper.layer = LayerMask.NameToLayer("NoPetReaction");
			Kit.Box(paper, new Vector3(12f, 7.5f, 0.1f));
			Kit.Blank(paper);
			GameObject bubble = Kit.Obj("MapBubble", scrollObject, new Vector3(0f, 0f, -1.5f));
			Kit.Blank(bubble);

			UIMapInputController inputController = Kit.Add<UIMapInputController>(map,
				"homeInput", home, "closeInput", close, "toggleInput", toggle, "roomInputs", rooms);
			UIMapScrollController scrollController = Kit.Add<UIMapScrollController>(map,
				"scrollUpPosition", Kit.Obj("MapScrollUp", map, new Vector3(0f, 8f, 0f)).transform,
				"scrollDownPosition", Kit.Obj("MapScrollDown", map).transform,
				"scrollMoveOutPosition", Kit.Obj("MapScrollOut", map, new Vector3(0f, 12f, 0f)).transform,
				"scroll", scroll, "scrollAnimationCurve", AnimationCurve.EaseInOut(0f, 0f, 1f, 1f));
			UIMapThinkingBubbleController bubbleController = Kit.Add<UIMapThinkingBubbleController>(map,
				"bubble", bubble.transform, "roomInputs", rooms);
			EscapeButton escapeButton = map.AddComponent<EscapeButton>();
			SoundManager soundManager = Kit.Sounds(Kit.Obj("MapSounds", map), "appear", "hide");

			return Kit.Add<UIMap>(map, "inputController", inputController, "scrollController", scrollController,
				"thinkingBubbleController", bubbleController, "background", background, "soundManager", soundManager,
				"escapeButton", escapeButton, "roomType", roomType);
		}

		private static UIMapRoomInput RoomInput(string name, GameObject scroll, Vector3 position, RoomType roomType)
		{
			UIMapRoomInput input = MapInput<UIMapRoomInput>(name, scroll, position);
			Kit.Set(input, "roomType", roomType);
			return input;
		}

		// A map button: the input script, its detector and collider on one GameObject.
		private static T MapInput<T>(string name, GameObject scroll, Vector3 position) where T : UIMapInput
		{
			GameObject go = Kit.Obj(name, scroll, position);
			go.layer = LayerMask.NameToLayer("NoPetReaction");
			UnityInputDetectorBehaviour detector = Kit.Touchable(go, new Vector3(1.5f, 1.5f, 0.2f));
			Kit.Blank(go);
			return Kit.Add<T>(go, "inputDetector", detector, "inputCollider", go.GetComponent<BoxCollider>());
		}
	}
}
