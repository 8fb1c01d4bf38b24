using UnityEngine;

namespace LorleMex
{
	// The SDK's overlay on the game's main screen (scene "mainscreenoverlay"): a parents button that opens the
	// parents page behind the parents lock screen, a button that opens the promo page, and the lock screen
	// used by everything that leads out of the game. The game sets the connector before the overlay loads.
	public class CsMainScreenOverlay : MonoBehaviour
	{
		public static ICsConnector connector;

		private static CsMainScreenOverlay overlay;
		private static bool isShown = false;

		[SerializeField]
		private GameObject overlayButtons;

		[SerializeField]
		private CsUnityInputDetectorBehaviour parentsButton;

		[SerializeField]
		private CsUnityInputDetectorBehaviour promoPageButton;

		[SerializeField]
		private GameObject parentsPage;

		[SerializeField]
		private CsParentsLockScreen parentsLockScreen;

		private CsPromoPage promoPage;
		private bool isPromoPagePrepared = false;

		public static ICsConnector GetConnector()
		{
			return connector;
		}

		public static CsMainScreenOverlay GetOverlay()
		{
			return overlay;
		}

		public static void Show(bool show)
		{
			isShown = show;
			if (overlay != null)
			{
				overlay.ShowButtons();
			}
		}

		public static bool IsScreenCovering()
		{
			bool isCovering = false;
			if (overlay != null)
			{
				isCovering = overlay.IsOverlayCovering();
			}
			return isCovering;
		}

		private void Awake()
		{
			overlay = this;
			ShowButtons();
		}

		private void Start()
		{
			parentsButton.OnTouchRelease += OnParentsButtonTouched;
			promoPageButton.OnTouchRelease += OnPromoPageButtonTouched;
		}

		private void OnDestroy()
		{
			if (overlay == this)
			{
				overlay = null;
			}
		}

		private void ShowButtons()
		{
			overlayButtons.SetActive(isShown);
		}

		private bool IsOverlayCovering()
		{
			bool isPromoPageCovering = promoPage != null && promoPage.IsScreenCovering();
			return isPromoPageCovering || parentsPage.activeSelf || IsParentsLockScreenCovering();
		}

		// The page is filled when it first opens: by then the promotion data has been downloaded.
		public void SetPromoPage(CsPromoPage promoPage)
		{
			this.promoPage = promoPage;
		}

		public bool IsParentsLockScreenCovering()
		{
			return parentsLockScreen.IsScreenCovering();
		}

		public void OpenUnlockable(ICsParentsLockUnlockable unlockable)
		{
			if (!IsParentsLockScreenCovering())
			{
				unlockable.OnTryingToOpen();
				parentsLockScreen.OnLocked += unlockable.OnParentsLockLocked;
				parentsLockScreen.OnUnlocked += unlockable.OnParentsLockUnlocked;
				parentsLockScreen.ShowLockScreen();
			}
		}

		public void CloseParentsPage()
		{
			parentsPage.SetActive(false);
		}

		private void OnPromoPageButtonTouched(CsUnityInputDetectorTouch touch)
		{
			if (promoPage != null && !IsOverlayCovering())
			{
				if (!isPromoPagePrepared)
				{
					isPromoPagePrepared = true;
					promoPage.PreparePromoPage();
				}
				promoPage.OpenPromoPage();
			}
		}

		private void OnParentsButtonTouched(CsUnityInputDetectorTouch touch)
		{
			if (!IsOverlayCovering())
			{
				parentsLockScreen.OnLocked += OnParentsPageLocked;
				parentsLockScreen.OnUnlocked += OnParentsPageUnlocked;
				parentsLockScreen.ShowLockScreen();
			}
		}

		private void OnParentsPageLocked(CsParentsLockScreen parentsLockScreen)
		{
			parentsLockScreen.OnLocked -= OnParentsPageLocked;
			parentsLockScreen.OnUnlocked -= OnParentsPageUnlocked;
		}

		private void OnParentsPageUnlocked(CsParentsLockScreen parentsLockScreen)
		{
			parentsLockScreen.OnLocked -= OnParentsPageLocked;
			parentsLockScreen.OnUnlocked -= OnParentsPageUnlocked;
			parentsPage.SetActive(true);
		}
	}
}
