/*
 * Drives the map popup by wiring the escape key, scroll, thinking bubble, background, sound and
 * touch inputs together and reacting to their events. Show and Hide start animations and set
 * transitional states. The scroll controller's finish events then set Shown or Hidden, and inputs
 * and the bubble are enabled only after scrolling down has finished. Initialize must be called
 * once before anything else. It ends with MoveOutImmediately, so the map starts hidden and off
 * screen.
 */
using UnityEngine;

public class UIMap : MonoBehaviour
{
	private enum UIMapState
	{
		Shown,
		Showing,
		Hidden,
		Hiding
	}


	#region Properties

	[SerializeField]
	private UIMapInputController inputController;
	[SerializeField]
	private UIMapScrollController scrollController;
	[SerializeField]
	private UIMapThinkingBubbleController thinkingBubbleController;
	[SerializeField]
	private UIMapBackground background;
	[SerializeField]
	private SoundManager soundManager;
	[SerializeField]
	private EscapeButton escapeButton;


	/// <summary>
	/// Holds Shown, the first enum value, until Initialize sets Hidden through HideImmediately.
	/// </summary>
	private UIMapState state;
	[SerializeField]
	private RoomType roomType = RoomType.None;
	/// <summary>
	/// True while the scroll is on screen or moving onto it; MoveIn, MoveOut and MoveOutImmediately
	/// set it.
	/// </summary>
	private bool isMovedIn = true;

	#endregion


	#region Lifecycle events

	public void Initialize()
	{
		soundManager.Initialize();

		escapeButton.OnEscapeButton += HandleOnEscapeButton;

		scrollController.Initialize();
		scrollController.OnScrolledDown += HandleOnScrolledDown;
		scrollController.OnScrolledUp += HandleOnScrolledUp;

		thinkingBubbleController.Initialize();
		thinkingBubbleController.OnThinkingAboutRoom += HandleOnThinkingAboutRoom;

		inputController.Initialize();
		inputController.OnCloseInputTouched += HandleOnCloseInputTouched;
		inputController.OnHomeInputTouched += HandleOnHomeInputTouched;
		inputController.OnToggleInputTouched += HandleOnToggleInputTouched;
		inputController.OnRoomInputTouched += HandleOnRoomInputTouched;

		MoveOutImmediately();
	}

	private void HandleOnEscapeButton()
	{
		// Escape first closes an open map. When the map is hidden or moved out, it falls through
		// to the scene's back behaviour.
		if (isMovedIn)
		{
			if (IsVisible())
			{
				Hide();
			}
			else
			{
				ProcessBackButtonLogic();	
			}
		}
		else
		{
			ProcessBackButtonLogic();
		}
	}

	private void ProcessBackButtonLogic()
	{
		// On a device, a back press made while any finger is touching the screen is ignored.
		if (!Application.isEditor && Input.touchCount > 0)
		{
			return;
		}

		Dock dock = GetDock();
		if (dock == null)
		{
			Debug.LogError("can not get Dock in UIMap!");
			return;
		}

		// A reversed dock button is pressed by code; otherwise back leads to the intro scene.
		if (dock.IsButtonReverse())
		{
			dock.SimulateButtonTouched();
		}
		else
		{
			PetLoader.LoadIntro();
		}
	}

	/// <summary>
	/// Prefers the dock of the running room activity controller and falls back to the bathroom main
	/// instance's dock. Returns null when neither exists.
	/// </summary>
	private Dock GetDock()
	{
		if (RoomActivityController.GetController() != null)
		{
			return RoomActivityController.GetController().GetDock();
		}

		if (BathRoomMain.Instance() != null)
		{
			return BathRoomMain.Instance().dock;
		}

		return null;
	}

	#endregion


	#region Behaviour

	private void SetState(UIMapState state)
	{
		this.state = state;
	}

	private bool AssertState(UIMapState state)
	{
		bool isState = this.state == state;
		return isState;
	}

	private bool IsVisible()
	{
		bool isVisible = AssertState(UIMapState.Showing) || AssertState(UIMapState.Shown);
		return isVisible;
	}

	private void HandleOnRoomInputTouched(RoomType roomType)
	{
		// Touching the room this map belongs to only closes the map; any other room gets loaded.
		if (this.roomType == roomType)
		{
			Hide();
		}
		else
		{
			PetLoader.LoadRoom(roomType);	
		}
	}

	private void HandleOnHomeInputTouched()
	{
		PetLoader.LoadIntro();
	}

	private void HandleOnToggleInputTouched()
	{
		// Ignored while moved out, and also while more than one finger is down with multi-touch
		// enabled.
		if (isMovedIn && !(Input.touches.Length > 1 && MultiTouchManager.IsMultiTouchEnabled()))
		{
			if (IsVisible())
			{
				Hide();
			}
			else
			{
				Show();
			}
		}
	}

	private void HandleOnCloseInputTouched()
	{
		Hide();
	}

	private void HandleOnThinkingAboutRoom(RoomType roomType)
	{
		// The hint plays only for rooms other than this map's own.
		if (this.roomType != roomType)
		{
			scrollController.ShowHint();
		}
	}

	private void HandleOnScrolledUp(UIMapScrollController scrollController)
	{
		SetState(UIMapState.Hidden);
	}

	private void HandleOnScrolledDown(UIMapScrollController scrollController)
	{
		SetState(UIMapState.Shown);
		inputController.EnableInputs();
		thinkingBubbleController.Show();
	}

	#endregion


	#region Show and Hide

	private void Show()
	{
		SetState(UIMapState.Showing);
		scrollController.ScrollDown();
		background.Show();
		soundManager.PlayOneShot("appear", 1f);
	}

	private void Hide()
	{
		SetState(UIMapState.Hiding);
		// Inputs are disabled before the scroll-up starts, so the buttons take no touches during
		// the hide animation.
		inputController.DisableInputs();
		scrollController.ScrollUp();
		thinkingBubbleController.Hide();
		background.Hide();
		soundManager.PlayOneShot("hide", 1f);
	}

	private void HideImmediately()
	{
		SetState(UIMapState.Hidden);
		inputController.DisableInputs();
		scrollController.ScrollUpImmediately();
		thinkingBubbleController.HideImmediately();
		background.HideImmediately();
	}

	#endregion


	#region MoveIn and MoveOut

	public void MoveIn()
	{
		if (!isMovedIn)
		{
			scrollController.MoveIn();
			isMovedIn = true;
		}
	}

	public void MoveOut()
	{
		if (isMovedIn)
		{
			if (IsVisible())
			{
				Hide();
			}

			scrollController.MoveOut();
			isMovedIn = false;
		}
	}

	public void MoveOutImmediately()
	{
		HideImmediately();
		scrollController.MoveOutImmediately();

		isMovedIn = false;
	}

	#endregion
}
