/*
 * Fades the map background in and out by tweening its renderer alpha over half a second. Its
 * collider is enabled only while the background is shown or fading in. The state starts as
 * FadedIn, and Show and Hide act only when the state points the other way. The tween's completion
 * method, named by string and called on this object, sets the final FadedIn or FadedOut state.
 */
using UnityEngine;

public class UIMapBackground : MonoBehaviour
{
	private enum UIMapBackgroundState
	{
		FadingIn,
		FadedIn,
		FadingOut,
		FadedOut
	}

	#region Properties

	[SerializeField]
	private Renderer backgroundRenderer;
	[SerializeField]
	private BoxCollider backgroundCollider;

	private UIMapBackgroundState state = UIMapBackgroundState.FadedIn;

	#endregion


	#region Behaviour

	private bool AssertState(UIMapBackgroundState state)
	{
		bool isState = this.state == state;
		return isState;
	}

	private void SetState(UIMapBackgroundState state)
	{
		this.state = state;
	}

	private bool IsVisible()
	{
		bool isVisible = AssertState(UIMapBackgroundState.FadedIn) || AssertState(UIMapBackgroundState.FadingIn);
		return isVisible;
	}


	public void Show()
	{
		if (!IsVisible())
		{
			SetState(UIMapBackgroundState.FadingIn);
			EnableBackgroundCollider();
			FadeBackgroundTo(1f, 0.5f, "OnFadedIn");
		}
	}

	public void Hide()
	{
		if (IsVisible())
		{
			SetState(UIMapBackgroundState.FadingOut);
			DisableBackgroundCollider();
			FadeBackgroundTo(0f, 0.5f, "OnFadedOut");
		}
	}

	public void HideImmediately()
	{
		// Skipped when already fading out or faded out, so a running fade-out is left to finish in
		// OnFadedOut.
		if (IsVisible())
		{
			SetState(UIMapBackgroundState.FadedOut);
			DisableBackgroundCollider();
			FadeBackgroundToImmediately(0f);
		}
	}

	private void EnableBackgroundCollider()
	{
		ToggleBackgroundCollider(true);
	}

	private void DisableBackgroundCollider()
	{
		ToggleBackgroundCollider(false);
	}

	private void ToggleBackgroundCollider(bool isEnabled)
	{
		backgroundCollider.enabled = isEnabled;
	}


	private void FadeBackgroundTo(float alpha, float duration, string onComplete)
	{
		LeanTweenParams tweenParams = new LeanTweenParams();
		tweenParams.easeType = LeanTweenType.easeInOutSine;
		tweenParams.onComplete = onComplete;
		tweenParams.onCompleteTarget = gameObject;

		// Cancelling first means a reversed fade replaces the running one, so two tweens never
		// drive the alpha at once.
		LeanTween.cancel(backgroundRenderer.gameObject);
		LeanTween.alpha(backgroundRenderer.gameObject, alpha, duration, tweenParams.ToHash());
	}

	private void OnFadedIn()
	{
		SetState(UIMapBackgroundState.FadedIn);
	}

	private void OnFadedOut()
	{
		SetState(UIMapBackgroundState.FadedOut);
	}

	private void FadeBackgroundToImmediately(float alpha)
	{
		LeanTween.cancel(backgroundRenderer.gameObject);
		// Only the alpha changes; the colour's red, green and blue are kept.
		Color color = backgroundRenderer.material.color;
		color = new Color(color.r, color.g, color.b, alpha);
		backgroundRenderer.material.color = color;
	}

	#endregion
}
