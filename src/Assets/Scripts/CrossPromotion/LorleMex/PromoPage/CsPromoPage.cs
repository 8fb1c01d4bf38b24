/*
 * Runs a cross-promotion page in one of two modes: standalone, where it is shown and open from the
 * start, or on-screen, where it sits behind the main screen overlay and its camera slides in to
 * open it. Awake reads the mode and subscribes to the camera's finished-animation events. Start
 * then either fills the page with content or registers with the overlay, and sets the first state.
 * Opening and closing set OpeningOrClosing, and the camera events later set Open or Closed.
 * Touches on titles, buttons and close do nothing unless the page is fully Open, no long swipe is
 * running and the parents lock is not covering.
 */
using UnityEngine;
using LorleMex;
using LorleMex.PromoPage;

namespace LorleMex
{
public class CsPromoPage : MonoBehaviour, ICsScreenCoverable
{
	[SerializeField]
	private CsSwipeContainer swipeContainer;

	[SerializeField]
	private CsPromoPageHeadline pageHeadline;

	[SerializeField]
	private CsPromoPageBorderBar pageBorderBar;

	[SerializeField]
	private CsPromoPageContent pageContent;

	[SerializeField]
	private CsPromoPageCamera pageCamera;

	[SerializeField]
	private CsPromoPageCloseButton closeButton;
	
	private bool isOnScreenPromoPage = false;
	private CsMainScreenOverlay mainScreenOverlay = null;

	/// <summary>
	/// Only Open accepts actions, while IsScreenCovering is true for both Open and
	/// OpeningOrClosing.
	/// </summary>
	private CsPromoPageState pageState = CsPromoPageState.Closed;

	private enum CsPromoPageState
	{
		Open,
		Closed,
		OpeningOrClosing
	}


	private void Awake()
	{
		// Read in Awake so the mode is already known when Start chooses how to prepare the page.
		isOnScreenPromoPage = CsMainScreenOverlay.GetConnector().IsOnScreenPromoPage();

		pageCamera.OnPageCameraIn += OnCameraAnimatedIn;
		pageCamera.OnPageCameraOut += OnCameraAnimatedOut;
	}

	void Start()
	{
		if (isOnScreenPromoPage)
		{
			PrepareMainScreenOverlay();
		}
		else
		{
			PreparePromoPage();
		}

		// Standalone pages are visible at once, so they start Open; on-screen pages start Closed
		// until OpenPromoPage moves the camera in.
		CsPromoPageState pageState = isOnScreenPromoPage ? CsPromoPageState.Closed : CsPromoPageState.Open;
		SetPageState(pageState);

		closeButton.OnPromoPageCloseButtonTouched += OnClosePageButtonTouched;
	}

	private void SetPageState(CsPromoPageState state)
	{
		pageState = state;
	}

	private void PrepareMainScreenOverlay()
	{
		mainScreenOverlay = CsMainScreenOverlay.GetOverlay();
		mainScreenOverlay.SetPromoPage(this);
	}

	public void PreparePromoPage()
	{
		pageHeadline.ShowHeadline();
		pageBorderBar.ShowBarContent();
		pageContent.ShowSmallTitles();
		swipeContainer.AlignContent();
	}

	public void OpenPromoPage()
	{
		CsLogger.Log("CrossPromotion -> Opening promo page.");

		// Only the Open state blocks this, so a call made while the page is closing turns the
		// camera back toward the page.
		if (!IsPageOpen())
		{
			pageCamera.AnimateCameraIn();
			SetPageState(CsPromoPageState.OpeningOrClosing);

			CsTracking.LogEvent(CsTrackingEvents.CrossPromoEnter);
		}
	}

	public void OnOpenUnlockable(ICsParentsLockUnlockable unlockable)
	{
		if (IsReadyForAction())
		{
			OpenUnlockable(unlockable);
		}
	}

	private void OpenUnlockable(ICsParentsLockUnlockable unlockable)
	{
		// In on-screen mode the overlay decides how to open the item; standalone pages call the
		// item's two hooks in order, first tracking the attempt and then opening.
		if (isOnScreenPromoPage)
		{
			mainScreenOverlay.OpenUnlockable(unlockable);
		}
		else
		{
			unlockable.OnTryingToOpen();
			unlockable.OnOpen();
		}
	}

	private void OnClosePageButtonTouched(CsPromoPageCloseButton closeButton)
	{
		if (IsReadyForAction())
		{
			ClosePage();
		}
	}

	private void ClosePage()
	{
		CsLogger.Log("CrossPromotion -> Closing promo page.");
		
		// On-screen pages animate the camera out and wait for OnCameraAnimatedOut to reach Closed;
		// standalone pages ask the connector to close and leave their own state unchanged. The
		// exit is tracked in both cases.
		if (isOnScreenPromoPage)
		{
			pageCamera.AnimateCameraOut();
			SetPageState(CsPromoPageState.OpeningOrClosing);
		}
		else
		{
			CsMainScreenOverlay.GetConnector().ClosePromoPage();
		}

		CsTracking.LogEvent(CsTrackingEvents.CrossPromoExit);
	}

	private void OnCameraAnimatedIn(CsPromoPageCamera pageCamera)
	{
		SetPageState(CsPromoPageState.Open);
	}
	
	private void OnCameraAnimatedOut(CsPromoPageCamera pageCamera)
	{
		SetPageState(CsPromoPageState.Closed);
	}

	/// <summary>
	/// Returns true only when no long swipe is running, the page is Open and, in on-screen mode
	/// only, the parents lock screen is not covering. mainScreenOverlay is set only in that mode,
	/// so it is queried only then.
	/// </summary>
	private bool IsReadyForAction()
	{
		bool isReadyForAction = true;
		
		bool isSwipeLong = swipeContainer.IsSwipeLong();
		bool isPageOpen = IsPageOpen();
		bool isParentsLockScreenCovering = false;
		
		if (isOnScreenPromoPage)
		{
			isParentsLockScreenCovering = mainScreenOverlay.IsParentsLockScreenCovering();
		}

		isReadyForAction = !isSwipeLong && !isParentsLockScreenCovering && isPageOpen;
		return isReadyForAction;
	}

	private bool IsPageOpen()
	{
		bool isOpen = pageState == CsPromoPageState.Open;
		return isOpen;
	}

	// Public for ICsScreenCoverable
	public bool IsScreenCovering()
	{
		bool isScreenCovering = pageState != CsPromoPageState.Closed;
		return isScreenCovering;
	}
}
}
