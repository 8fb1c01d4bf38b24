// The host's part: the maker's overlay, additive scene "mainscreenoverlay" (scenes.md §9): overlay buttons (parents,
// more apps = promo page, rate-me), parents page with info pop-up, parent lock, rate-me pop-up, promo page, and the
// CrossPromotionScript2 whose download fills the promo page.
using LorleMex;
using LorleMex.ParentsPage;
using LorleMex.ParentsPage.InfoPopUp;
using LorleMex.PromoPage;
using LorleMex.RateMe;
using LorleMex.RateMe.PopUp;
using UnityEngine;

namespace Player
{
	public static class Overlay
	{
		// The overlay camera (depth 4, above the promo page's 3) sees 13.3 x 10 units around (2000, 0); its objects sit
		// 4-10 units in front: the lock nearest, then pop-ups, the parents page, the overlay buttons.
		public static void Build()
		{
			// The camera's depth 4 draws it after the promo camera's depth 3, so the overlay stays
			// on top.
			Camera camera = UIBuilder.OrthoCamera("OverlayCamera", null, new Vector3(2000f, 0f, 0f), 4f);
			GameObject overlay = Kit.Obj("MainScreenOverlay", null, camera.transform.position);

			GameObject buttons = Kit.Obj("OverlayButtons", overlay);
			GameObject parentsButton = Button("ParentsButton", buttons, new Vector3(-5.5f, 4f, 10f), new Vector3(1.2f, 1.2f, 0.2f));
			GameObject moreApps = Promotion.Tile(buttons, new Vector3(5.5f, 4f, 10f));
			GameObject rateMeButton = Kit.Obj("RateMeButton", buttons, new Vector3(5.5f, -4f, 10f));
			Kit.Blank(rateMeButton);
			CsRateMeButtonAnimator rateMeButtonAnimator = rateMeButton.AddComponent<CsRateMeButtonAnimator>();

			GameObject parentsPage = ParentsPage(overlay);
			CsParentsLockScreen lockScreen = ParentLock(overlay);
			RateMe(overlay, rateMeButtonAnimator);
			PromoPage();
			// A root object, not under the overlay.
			Kit.Obj("CrossPromotion").AddComponent<CrossPromotionScript2>();

			// MainScreenOverlay is added last, once the page and the lock exist. Both buttons must
			// carry a UnityInputDetectorBehaviour: Kit.Touchable provides it for parentsButton,
			// and Promotion.Tile must provide it for moreApps.
			Kit.Add<MainScreenOverlay>(overlay, "overlayButtons", buttons, "parentsButton", parentsButton.GetComponent<UnityInputDetectorBehaviour>(),
				"promoPageButton", moreApps.GetComponent<UnityInputDetectorBehaviour>(), "parentsPage", parentsPage, "parentsLockScreen", lockScreen);
		}

		// A touchable blank: collider and input detector on one GameObject.
		private static GameObject Button(string name, GameObject parent, Vector3 position, Vector3 size)
		{
			GameObject button = Kit.Obj(name, parent, position);
			Kit.Touchable(button, size);
			Kit.Blank(button);
			return button;
		}

		// The parents page (inactive until the lock is passed): layers of toggles, home, info, like, newsletter, the info pop-up.
		private static GameObject ParentsPage(GameObject overlay)
		{
			GameObject page = Kit.Obj("ParentsPage", overlay);
			GameObject background = Kit.Obj("PageBackground", page, new Vector3(0f, 0f, 9f));
			BoxCollider bounds = Kit.Box(background, new Vector3(13.4f, 8f, 0.1f));
			Kit.Blank(background);

			GameObject layers = Kit.Obj("Layers", page, new Vector3(0f, 0f, 8f));
			CsParentsPageLayer defaultLayer = Layer("DefaultLayer", layers, CsParentsPageLayerType.Default);
			Toggle<CsParentsPagePromotionToggle>("PromotionToggle", defaultLayer, new Vector3(2f, -1f, -0.5f));
			CsParentsPageLayer soundLayer = Layer("SoundLayer", layers, CsParentsPageLayerType.SoundSettings);
			Toggle<CsParentsPageMusicToggle>("MusicToggle", soundLayer, new Vector3(-2.5f, -1f, -0.5f));
			Toggle<CsParentsPageSoundToggle>("SoundToggle", soundLayer, new Vector3(2.5f, -1f, -0.5f));
			CsParentsPageLayer purchaseLayer = Layer("PurchaseLayer", layers, CsParentsPageLayerType.InAppPurchase);
			Toggle<CsParentsPageInAppPurchaseToggle>("PurchaseToggle", purchaseLayer, new Vector3(2f, -1f, -0.5f));
			CsParentsPageLayersContainer container = Kit.Add<CsParentsPageLayersContainer>(layers, "layers", new[] { defaultLayer, soundLayer, purchaseLayer });

			GameObject home = Button("Home", page, new Vector3(-5.5f, 3.5f, 8f), new Vector3(1.2f, 0.8f, 0.2f));
			home.AddComponent<CsBackButtonListener>();
			home.AddComponent<CsParentsPageHomeButton>();
			CsInfoPopUpScreen infoScreen = InfoPopUp(page);
			Kit.Add<CsParentsPageInfoButton>(Button("Info", page, new Vector3(5.5f, 3.5f, 8f), new Vector3(1.2f, 0.8f, 0.2f)), "infoPopUpScreen", infoScreen);
			Button("Like", page, new Vector3(-2f, -3.5f, 8f), new Vector3(2f, 0.8f, 0.2f)).AddComponent<CsParentsPageLikeButton>();
			Button("Newsletter", page, new Vector3(2f, -3.5f, 8f), new Vector3(2f, 0.8f, 0.2f)).AddComponent<CsParentsPageSubscribeButton>();

			// bounds is the 13.4 x 8 background collider from above.
			Kit.Add<CsParentsPage>(page, "layerContainer", container, "infoPopUpScreen", infoScreen, "pageContentBounds", bounds);
			// The page is deactivated only after all its parts and references are wired. It stays
			// hidden until the lock is passed.
			page.SetActive(false);
			return page;
		}

		// A layer 2 high (its BoxCollider's size.y), laid out by the container.
		private static CsParentsPageLayer Layer(string name, GameObject layers, CsParentsPageLayerType type)
		{
			GameObject layer = Kit.Obj(name, layers);
			Kit.Box(layer, new Vector3(12f, 2f, 0.1f));
			return Kit.Add<CsParentsPageLayer>(layer, "layerType", type);
		}

		// A switch: touchable, its knob moving between the off place (Knob) and the on place (KnobOn), its on/off text.
		private static void Toggle<T>(string name, CsParentsPageLayer layer, Vector3 position) where T : CsParentsPageOptionToggleButton
		{
			GameObject toggle = Button(name, layer.gameObject, position, new Vector3(2f, 1f, 0.2f));
			// The knob sits at -0.5 (off) and KnobOn at +0.5 (on), inside the 2-wide toggle. At z
			// = -0.1 both lie just in front of it.
			GameObject knob = Kit.Obj("Knob", toggle, new Vector3(-0.5f, 0f, -0.1f));
			Kit.Blank(knob);
			// The text lies at x = -2, left of the toggle's left edge at -1.
			TextMesh text = Kit.Obj("Text", toggle, new Vector3(-2f, 0f, 0f)).AddComponent<TextMesh>();
			Kit.Add<T>(toggle, "toggleButton", knob.transform, "toggleButtonOnPosition", Kit.Obj("KnobOn", toggle, new Vector3(0.5f, 0f, -0.1f)).transform,
				"buttonText", text);
		}

		// The info pop-up (scaled from 0 by its animator), its shadow, close button and version texts.
		private static CsInfoPopUpScreen InfoPopUp(GameObject page)
		{
			GameObject screen = Kit.Obj("InfoScreen", page, new Vector3(0.3f, 0.2f, 6f));
			GameObject popUp = Kit.Obj("InfoPopUp", screen);
			// At z = +0.5 the shadow lies behind the panel it shades.
			GameObject shadow = Kit.Obj("InfoShadow", popUp, new Vector3(0f, 0f, 0.5f));
			Kit.Blank(shadow);
			CsInfoPopUpShadowAnimator shadowAnimator = shadow.AddComponent<CsInfoPopUpShadowAnimator>();
			GameObject panel = Kit.Obj("InfoPanel", popUp);
			Kit.Blank(panel);
			CsInfoPopUpAnimator animator = panel.AddComponent<CsInfoPopUpAnimator>();
			GameObject close = Button("InfoClose", panel, new Vector3(3f, 2f, -0.1f), new Vector3(0.8f, 0.8f, 0.2f));
			close.AddComponent<CsBackButtonListener>();
			Kit.Add<CsInfoPopUpText>(panel, "textDetails", Text("InfoDetails", panel, new Vector3(0f, 0.5f, -0.1f)), "textSvn", Text("InfoVersion", panel, new Vector3(0f, -0.5f, -0.1f)));
			Kit.Add<CsInfoPopUp>(popUp, "popUpAnimator", animator, "popUpShadowAnimator", shadowAnimator, "popUpCloseButton", close.transform);
			return Kit.Add<CsInfoPopUpScreen>(screen, "infoPopUp", popUp.GetComponent<CsInfoPopUp>());
		}

		private static TextMesh Text(string name, GameObject parent, Vector3 position)
		{
			GameObject text = Kit.Obj(name, parent, position);
			text.AddComponent<CsTextMeshController>();
			// The TextMesh is fetched rather than added, so it is expected to come with
			// CsTextMeshController. If it does not, GetComponent returns null and CsInfoPopUpText
			// gets null fields.
			return text.GetComponent<TextMesh>();
		}

		// The parent lock (ParentLock prefab, children found by name), nearest to the camera; hidden (scale 0, colliders off) until asked.
		private static CsParentsLockScreen ParentLock(GameObject overlay)
		{
			// At z = 4 the lock is the nearest overlay object to the camera, so it is drawn over
			// the pop-ups (6), the page (8-9) and the buttons (10).
			GameObject parentLock = Kit.Obj("ParentLock", overlay, new Vector3(0f, 0f, 4f));
			Button("CloseButton", parentLock, new Vector3(3.5f, 3.5f, -0.1f), new Vector3(1f, 1f, 0.2f));
			Button("TapArea", parentLock, new Vector3(0f, -0.5f, 0f), new Vector3(6f, 6f, 0.2f));
			Promotion.Text("TextTapNumber", Kit.Obj("Text", parentLock, new Vector3(0f, 3.5f, -0.1f)), Vector3.zero);
			AudioSource sound = Kit.Obj("LockSound", parentLock).AddComponent<AudioSource>();
			sound.clip = new AudioClip("lock");
			// The lock sound must not play when the object starts, only when the lock asks for it.
			sound.playOnAwake = false;
			sound.gameObject.AddComponent<AudioVolumeControl>();
			Kit.Obj("LockParticles", parentLock).AddComponent<ParticleEmitter>();
			return parentLock.AddComponent<CsParentsLockScreen>();
		}

		// The rate-me pop-up (scaled from 0), its shadow, rate and later buttons; shown when the rate-me button has come in.
		private static void RateMe(GameObject overlay, CsRateMeButtonAnimator buttonAnimator)
		{
			GameObject screen = Kit.Obj("RateMeScreen", overlay, new Vector3(0.3f, 0.2f, 6f));
			GameObject popUp = Kit.Obj("RateMePopUp", screen);
			// At z = +0.5 the shadow lies behind the rate panel.
			GameObject shadow = Kit.Obj("RateShadow", popUp, new Vector3(0f, 0f, 0.5f));
			Kit.Blank(shadow);
			CsRateMePopUpShadowAnimator shadowAnimator = shadow.AddComponent<CsRateMePopUpShadowAnimator>();
			GameObject panel = Kit.Obj("RatePanel", popUp);
			Kit.Blank(panel);
			CsRateMePopUpAnimator animator = panel.AddComponent<CsRateMePopUpAnimator>();
			GameObject rate = Button("Rate", panel, new Vector3(-1.5f, -1f, -0.1f), new Vector3(2f, 0.8f, 0.2f));
			GameObject later = Button("Later", panel, new Vector3(1.5f, -1f, -0.1f), new Vector3(2f, 0.8f, 0.2f));
			later.AddComponent<CsBackButtonListener>();
			CsRateMePopUp rateMePopUp = Kit.Add<CsRateMePopUp>(popUp, "popUpAnimator", animator, "popUpShadowAnimator", shadowAnimator,
				"rateButton", rate.transform, "laterButton", later.transform);
			Kit.Add<CsRateMePopUpScreen>(screen, "rateMeButtonAnimator", buttonAnimator, "rateMePopUp", rateMePopUp);
		}

		// The promo page, far from the overlay at (3000, 0), seen by its own camera (depth 3) once that has moved in
		// (out: 20 units up, where nothing is); its background keeps touches from what lies under it. Content scrolls sideways:
		// border bar (big title or trailer, newsletter), small titles.
		private static void PromoPage()
		{
			// The page is at (3000, 0), 1000 units from the overlay, so the overlay camera never
			// sees it.
			GameObject page = Kit.Obj("PromoPage", null, new Vector3(3000f, 0f, 0f));
			GameObject rig = Kit.Obj("PromoCameraRig", page);
			// The camera sits at the rig's origin. The rig moves between PromoCameraIn (0, 0) and
			// PromoCameraOut (0, 20).
			Camera camera = UIBuilder.OrthoCamera("PromoCamera", rig, Vector3.zero, 3f);
			CsPromoPageCamera pageCamera = Kit.Add<CsPromoPageCamera>(rig, "pageCamera", camera, "pointCameraIn", Kit.Obj("PromoCameraIn", rig).transform,
				"pointCameraOut", Kit.Obj("PromoCameraOut", rig, new Vector3(0f, 20f, 0f)).transform);

			// At z = 12 the background lies behind everything else on the page. At 13.4 x 10 it
			// covers the camera's 13.3 x 10 view, so no touch reaches through.
			GameObject background = Kit.Obj("PromoBackground", page, new Vector3(0f, 0f, 12f));
			Kit.Box(background, new Vector3(13.4f, 10f, 0.1f));
			Kit.Blank(background);
			GameObject headline = Kit.Obj("PromoHeadline", page, new Vector3(0f, 4.3f, 10f));
			CsPromoPageHeadline pageHeadline = Kit.Add<CsPromoPageHeadline>(headline, "headlineText", headline.AddComponent<TextMesh>());
			GameObject close = Button("PromoClose", page, new Vector3(-5.5f, -4f, 9f), new Vector3(1.2f, 0.8f, 0.2f));
			close.AddComponent<CsBackButtonListener>();
			CsPromoPageCloseButton closeButton = close.AddComponent<CsPromoPageCloseButton>();

			// The swipe area is the left strip: content (wider) lines up with its left edge and is never out of bounds at rest.
			GameObject swipe = Kit.Obj("SwipeContainer", page, new Vector3(-5f, 0f, 11f));
			Kit.Box(swipe, new Vector3(2f, 8f, 0.1f));
			CsSwipeContainer swipeContainer = Kit.Add<CsSwipeContainer>(swipe, "cameraToUse", camera);
			// Horizontal, because the content runs sideways: the border bar first, then the small
			// titles.
			swipeContainer.isVertical = false;
			swipeContainer.minMoveDistance = 0.2f;
			GameObject content = Kit.Obj("contentcontainer", swipe, new Vector3(0f, 0f, -0.5f));
			// Worked numbers: the swipe box spans -1 to 1 and the content box, 3 wide centred at
			// 0.5, spans -1 to 2. The left edges meet at -1, and the content sticks out 1 unit to
			// the right, which leaves room to scroll.
			Kit.Box(content, new Vector3(3f, 8f, 0.1f)).center = new Vector3(0.5f, 0f, 0f);

			GameObject bar = Kit.Obj("BorderBar", content, new Vector3(0f, 0f, -0.5f));
			// The bar's box, 3 wide centred at 1.5, spans 0 to 3 from its own origin. The points
			// below sit at its middle, x = 1.5.
			Kit.Box(bar, new Vector3(3f, 8f, 0.1f)).center = new Vector3(1.5f, 0f, 0f);
			GameObject subscribe = Button("PromoSubscribe", bar, new Vector3(1.5f, -3f, 0f), new Vector3(3f, 0.8f, 0.2f));
			CsPromoPageTrailer trailer = Title<CsPromoPageTrailer>("Trailer", new Vector3(3f, 3f, 0.2f));
			CsPromoPageBigTitle bigTitle = Title<CsPromoPageBigTitle>("BigTitle", new Vector3(3f, 3f, 0.2f));
			Kit.Fields(bigTitle, "titleTextHeadline", Kit.Obj("BigTitleHeadline", bigTitle.gameObject, new Vector3(0f, 1f, -0.1f)).AddComponent<TextMesh>(),
				"titleText", Kit.Obj("BigTitleName", bigTitle.gameObject, new Vector3(0f, -1f, -0.1f)).AddComponent<TextMesh>());
			CsPromoPageSmallTitle smallTitle = Title<CsPromoPageSmallTitle>("SmallTitle", new Vector3(1.5f, 1.2f, 0.2f));
			Kit.Set(smallTitle, "titleText", Kit.Obj("SmallTitleName", smallTitle.gameObject, new Vector3(0f, -0.4f, -0.1f)).AddComponent<TextMesh>());
			// Each template becomes a prefab only after its text fields are set, so copies made
			// from it carry their TextMesh references. The templates were made with no parent, so
			// they are not part of the page.
			Engine.MakePrefab(trailer.gameObject);
			Engine.MakePrefab(bigTitle.gameObject);
			Engine.MakePrefab(smallTitle.gameObject);

			CsPromoPage promoPage = page.AddComponent<CsPromoPage>();
			CsPromoPageBorderBar borderBar = Kit.Add<CsPromoPageBorderBar>(bar, "promoPage", promoPage, "subscribeButton", subscribe.AddComponent<CsPromoPageSubscribeButton>(),
				"trailerPrefab", trailer, "bigTitlePrefab", bigTitle, "pointUpper", Kit.Obj("PointUpper", bar, new Vector3(1.5f, 8f, 0f)).transform,
				"pointBigTitle", Kit.Obj("PointBigTitle", bar, new Vector3(1.5f, 1f, 0f)).transform,
				"pointTrailer", Kit.Obj("PointTrailer", bar, new Vector3(1.5f, 1f, 0f)).transform);
			CsPromoPageContent pageContent = Kit.Add<CsPromoPageContent>(content, "promoPage", promoPage, "smallTitlePrefab", smallTitle,
				"smallTitlesContainer", Kit.Obj("SmallTitles", content, new Vector3(4f, 2.5f, -0.5f)).transform, "borderBar", borderBar);

			Kit.Fields(promoPage, "swipeContainer", swipeContainer, "pageHeadline", pageHeadline, "pageBorderBar", borderBar, "pageContent", pageContent,
				"pageCamera", pageCamera, "closeButton", closeButton);
		}

		// A title template (made a prefab once complete): touchable, its picture loaded into its renderer.
		private static T Title<T>(string name, Vector3 size) where T : Component
		{
			GameObject title = Kit.Obj(name);
			Kit.Touchable(title, size);
			Kit.Blank(title);
			CsLoadableImage image = title.AddComponent<CsLoadableImage>();
			return Kit.Add<T>(title, "loadableImage", image);
		}
	}
}
