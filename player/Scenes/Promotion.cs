// The host's part: the old promotion scene (scenes.md §10): the more-apps tile, CrossPromotionScript2 and the promotion list with its banner.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static class Promotion
	{
		// One orthographic camera sees 5.3 x 4 units around the origin: the tile at the top left, the list (2.7 x 1.8) in the middle.
		public static void Build()
		{
			Camera camera = Kit.Obj("PromotionCamera", null, new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 2f;
			camera.tag = "MainCamera";
			camera.gameObject.AddComponent<PromotionCamera>();

			Tile(null, new Vector3(-2f, 1.4f, 0f));
			Kit.Obj("CrossPromotion").AddComponent<CrossPromotionScript2>();
			List(camera);
		}

		// "MoreAppsTile": exists before CrossPromotionScript2 wakes (it downloads only then); its pop-in clip plays the pop-up sound.
		// (Also the overlay's promo page button.)
		public static GameObject Tile(GameObject parent, Vector3 position)
		{
			GameObject tile = Kit.Obj("MoreAppsTile", parent, position);
			Kit.Touchable(tile, new Vector3(1f, 0.6f, 0.01f));
			Animation animation = tile.AddComponent<Animation>();
			animation.playAutomatically = false;
			animation.clip = Kit.Clip("moreappspopin", 0.5f, false, "0.2 OnScreenAnimation");
			tile.AddComponent<ScreenPromotionScript2>();
			GameObject image = Kit.Obj("PromotionalImage", tile);
			Kit.Blank(image).enabled = false;
			image.AddComponent<TexturePlane>();
			GameObject loading = Kit.Obj("LoadingImage", tile);
			loading.AddComponent<tk2dAnimatedSprite>();
			Kit.Blank(loading);
			AudioSource popUp = Kit.Obj("PopUpSound", tile).AddComponent<AudioSource>();
			popUp.playOnAwake = false;
			popUp.clip = new AudioClip("popup");
			Text("MoreAppsText", tile, new Vector3(0f, -0.4f, 0f));
			return tile;
		}

		// "Promotion": slides in and out (placeholder clips with the collider events), the banner on top, the swipe container below.
		private static void List(Camera camera)
		{
			GameObject root = Kit.Obj("Promotion");
			Animation animation = root.AddComponent<Animation>();
			animation.playAutomatically = false;
			animation.AddClip(Kit.Clip("crosspromotionslidein", 0.5f, false, "0 DisableAllCollider", "0.4 EnableAllCollider", "end SlideInEnd"), "crosspromotionslidein");
			animation.AddClip(Kit.Clip("crosspromotionslideout", 0.5f, false, "0 DisableAllCollider", "end SlideOutEnd"), "crosspromotionslideout");

			// The wall in front of the list and banner keeps touches off them until the list has slid in.
			Kit.Box(Kit.Obj("ColliderWall", root, new Vector3(0f, 0f, -1f)), new Vector3(2.9f, 3f, 0.01f));

			GameObject banner = Kit.Obj("Banner", root, new Vector3(0f, 1.2f, 0f));
			Text("BannerTitle", banner, Vector3.zero);
			Kit.Touchable(Kit.Obj("Cross", banner, new Vector3(1.2f, 0f, -0.2f)), new Vector3(0.3f, 0.3f, 0.01f));
			banner.AddComponent<CrossPromotionBanner>();

			GameObject subscribe = Kit.Obj("SubscribeButton", root, new Vector3(1f, -1.5f, 0f));
			Text("SubscribeText", subscribe, Vector3.zero);
			subscribe.AddComponent<SubscribeButton>();

			// The swipe view (its collider behind the content) and the content: the headline at the left, the grid from FirstPrefabPoint.
			GameObject swipe = Kit.Obj("SwipeContainerExample", root, new Vector3(0f, -0.3f, 0f));
			Kit.Box(swipe, new Vector3(2.7f, 1.8f, 0.01f)).center = new Vector3(0f, 0f, 0.1f);
			GameObject content = Kit.Obj("contentcontainer", swipe);
			Kit.Box(content, new Vector3(2.7f, 1.8f, 0.01f));
			Kit.Obj("leftCollider", content);
			GameObject first = Kit.Obj("FirstPrefabPoint", content, new Vector3(0.2f, 0.5f, -0.2f));
			Kit.Add<PromotionSwipeContainer>(swipe, "isVertical", false, "cameraToUse", camera);

			GameObject headline = Kit.Obj("Headline", content, new Vector3(-0.8f, 0f, -0.2f));
			Kit.Touchable(headline, new Vector3(1f, 1.4f, 0.01f));
			Text("name", headline, new Vector3(0f, -0.5f, 0f));
			Text("headline", headline, new Vector3(0f, 0.5f, 0f));
			TexturePlane(Kit.Obj("Image", headline));
			headline.AddComponent<HeadlinePromothion>();
			headline.AddComponent<PromotionSwipeContainerItem>();

			GameObject trailer = Kit.Obj("TrailerScreen", content, new Vector3(-0.8f, 0f, -0.2f));
			Kit.Box(trailer, new Vector3(1f, 1.4f, 0.01f));
			Kit.Blank(trailer);
			trailer.AddComponent<TrailerScreen>();

			Kit.Add<PromotionScene>(root, "promothionPrefab", Button(), "firstPrefabPoint", first.transform,
				"verticalDistance", 0.05f, "horizontalDistance", 0.3f);
		}

		// The template of a game's button (a prefab): 0.5 x 0.35, its image and name.
		private static GameObject Button()
		{
			GameObject button = Kit.Obj("PromotionButton");
			Kit.Touchable(button, new Vector3(0.5f, 0.35f, 0.01f));
			TexturePlane(Kit.Obj("Image", button));
			Text("text", button, new Vector3(0f, -0.15f, 0f));
			button.AddComponent<PromothionButton>();
			button.AddComponent<PromotionSwipeContainerItem>();
			return Engine.MakePrefab(button);
		}

		private static void TexturePlane(GameObject go)
		{
			Kit.Blank(go);
			go.AddComponent<TexturePlane>();
		}

		// A 2D Toolkit text with one (empty) font: it keeps its text and draws no glyphs. (Also the parent lock's tap number.)
		public static void Text(string name, GameObject parent, Vector3 position)
		{
			Kit.Add<tk2dMultiFontTextMesh>(Kit.Obj(name, parent, position), "fonts", new List<tk2dFontData> { new tk2dFontData() }, "_text", "");
		}
	}
}
