/*
 * Moves the map scroll along local Y between three points read from inspector transforms. The down
 * point is where the map is open, the up point is where it is rolled up but still on screen, and
 * the move-out point is off screen. Two separate states track it: one for scrolling down or up,
 * starting as ScrolledDown, and one for moving in or out, starting as MovedIn. Each movement
 * cancels the scroll's running tweens and starts a LeanTween whose named completion method on this
 * object sets the final state. The scroll completions also raise OnScrolledDown or OnScrolledUp.
 * Initialize must run first, because the cached Y values stay 0 until it does.
 */
using UnityEngine;

public class UIMapScrollController : MonoBehaviour
{
	public delegate void UIMapScrollControllerHandler(UIMapScrollController scrollController);

	private enum ControllerState
	{
		ScrollingDown,
		ScrolledDown,
		ScrollingUp,
		ScrolledUp
	}

	private enum ControllerMoveState
	{
		MovingIn,
		MovedIn,
		MovingOut,
		MovedOut
	}


	#region Events

	public event UIMapScrollControllerHandler OnScrolledDown;
	public event UIMapScrollControllerHandler OnScrolledUp;

	#endregion


	#region Inspector

	[SerializeField]
	private Transform scrollUpPosition;
	[SerializeField]
	private Transform scrollDownPosition;
	[SerializeField]
	private Transform scrollMoveOutPosition;
	/// <summary>
	/// Cached heights of the three marker transforms, filled in Initialize.
	/// </summary>
	private float scrollUpPositionY;
	private float scrollDownPositionY;
	private float scrollMoveOutPositionY;

	[SerializeField]
	private UIMapScroll scroll;

	[SerializeField]
	private AnimationCurve scrollAnimationCurve;

	#endregion


	#region Properties

	private ControllerState state = ControllerState.ScrolledDown;
	private ControllerMoveState moveState = ControllerMoveState.MovedIn;

	#endregion


	#region Initialization

	public void Initialize()
	{
		scrollUpPositionY = scrollUpPosition.localPosition.y;
		scrollDownPositionY = scrollDownPosition.localPosition.y;
		scrollMoveOutPositionY = scrollMoveOutPosition.localPosition.y;

		scroll.Initialize ();
	}

	#endregion


	#region Behaviour

	private bool AssertState(ControllerState state)
	{
		bool isState = this.state == state;
		return isState;
	}

	private void SetState(ControllerState state)
	{
		this.state = state;
	}

	private bool IsVisible()
	{
		// ScrollingDown counts as visible. A repeated ScrollDown during that animation is
		// therefore ignored, while ScrollUp turns it around.
		bool isVisible = AssertState(ControllerState.ScrolledDown) || AssertState(ControllerState.ScrollingDown);
		return isVisible;
	}

	private bool AssertMoveState(ControllerMoveState moveState)
	{
		bool isState = this.moveState == moveState;
		return isState;
	}

	private void SetMoveState(ControllerMoveState moveState)
	{
		this.moveState = moveState;
	}

	private bool IsMovedIn()
	{
		// MovingIn counts as moved in, so scrolling and hints already work while the scroll is
		// still sliding onto the screen.
		bool isMovedIn = AssertMoveState(ControllerMoveState.MovedIn) || AssertMoveState(ControllerMoveState.MovingIn);
		return isMovedIn;
	}

	public void ScrollDown()
	{
		if (!IsVisible() && IsMovedIn())
		{
			SetState(ControllerState.ScrollingDown);

			GameObject scrollGameObject = scroll.gameObject;

			LeanTween.cancel(scrollGameObject);
			LeanTweenParams tweenParams = new LeanTweenParams();
			tweenParams.animationCurve = scrollAnimationCurve;
			tweenParams.onComplete = "OnScrollDown";
			tweenParams.onCompleteTarget = gameObject;
			LeanTween.moveLocalY(scrollGameObject, scrollDownPositionY, 0.8f, tweenParams.ToHash());

			// The icon shake is scheduled 0.3 into the 0.8 scroll. Cancelling first leaves at most
			// one shake pending.
			CancelInvoke("OnScrollDownAnimation");
			Invoke("OnScrollDownAnimation", 0.3f);
		}
	}

	private void OnScrollDownAnimation()
	{
		scroll.PlayShakeIconAnimation();
	}

	public void ScrollUp()
	{
		if (IsVisible() && IsMovedIn())
		{
			SetState(ControllerState.ScrollingUp);

			GameObject scrollGameObject = scroll.gameObject;

			LeanTween.cancel(scrollGameObject);
			LeanTweenParams tweenParams = new LeanTweenParams();
			tweenParams.easeType = LeanTweenType.easeInSine;
			tweenParams.onComplete = "OnScrollUp";
			tweenParams.onCompleteTarget = gameObject;
			LeanTween.moveLocalY(scrollGameObject, scrollUpPositionY, 0.5f, tweenParams.ToHash());

			// A scroll-up that starts before the delayed shake fires cancels that shake, so the
			// icon does not shake on the way up.
			if (IsInvoking("OnScrollDownAnimation"))
			{
				CancelInvoke("OnScrollDownAnimation");
			}
		}
	}

	public void ScrollUpImmediately()
	{
		// Unlike ScrollUp, this raises no OnScrolledUp, so callers set their own state, as
		// UIMap.HideImmediately does.
		SetState(ControllerState.ScrolledUp);
		LeanTween.cancel(scroll.gameObject);
		Transform scrollTransform = scroll.transform;
		scrollTransform.localPosition = VectorHelper.ModifyY(scrollTransform.localPosition, scrollUpPositionY);

		if (IsInvoking("OnScrollDownAnimation"))
		{
			CancelInvoke("OnScrollDownAnimation");
		}
	}

	public void MoveIn()
	{
		if (!IsMovedIn())
		{
			SetMoveState(ControllerMoveState.MovingIn);

			GameObject scrollGameObject = scroll.gameObject;

			LeanTween.cancel(scrollGameObject);
			LeanTweenParams tweenParams = new LeanTweenParams();
			tweenParams.easeType = LeanTweenType.easeOutSine;
			tweenParams.onComplete = "OnMovedIn";
			tweenParams.onCompleteTarget = gameObject;
			// Moving in ends at the up point, so the map arrives rolled up and needs ScrollDown to
			// open.
			LeanTween.moveLocalY(scrollGameObject, scrollUpPositionY, 0.5f, tweenParams.ToHash());

			scroll.PlayShakeIconAnimation();
		}
	}

	public void MoveOut()
	{
		if (IsMovedIn())
		{
			// Only the move state changes here; the scroll state is left as it is.
			SetMoveState(ControllerMoveState.MovingOut);

			GameObject scrollGameObject = scroll.gameObject;

			LeanTween.cancel(scrollGameObject);
			LeanTweenParams tweenParams = new LeanTweenParams();
			tweenParams.easeType = LeanTweenType.easeInSine;
			tweenParams.onComplete = "OnMovedOut";
			tweenParams.onCompleteTarget = gameObject;
			LeanTween.moveLocalY(scrollGameObject, scrollMoveOutPositionY, 0.5f, tweenParams.ToHash());
		}
	}

	public void MoveOutImmediately()
	{
		SetMoveState(ControllerMoveState.MovedOut);

		LeanTween.cancel(scroll.gameObject);
		Transform scrollTransform = scroll.transform;
		scrollTransform.localPosition = VectorHelper.ModifyY(scrollTransform.localPosition, scrollMoveOutPositionY);
	}

	public void ShowHint()
	{
		// Hints play only on a rolled-up scroll that is on screen or moving onto it.
		if (!IsVisible() && IsMovedIn())
		{
			scroll.PlayRandomHintAnimation();
		}
	}

	private void OnMovedIn()
	{
		SetMoveState(ControllerMoveState.MovedIn);
	}

	private void OnMovedOut()
	{
		SetMoveState(ControllerMoveState.MovedOut);
	}

	private void OnScrollDown()
	{
		SetState(ControllerState.ScrolledDown);

		if (OnScrolledDown != null)
		{
			OnScrolledDown(this);
		}
	}

	private void OnScrollUp()
	{
		SetState(ControllerState.ScrolledUp);

		scroll.PlayShakeIconAnimation();

		if (OnScrolledUp != null)
		{
			OnScrolledUp(this);
		}
	}

	#endregion
}
