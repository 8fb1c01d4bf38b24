/*
 * Touchable map button that relays its detector's touch-and-release as OnInputTouched, with itself
 * as sender. It enables or disables the collider and the detector together. Initialize must run
 * once to connect the detector.
 */
using UnityEngine;

public class UIMapInput : MonoBehaviour
{
	public delegate void UIMapInputHandler(UIMapInput mapInput);


	#region Events

	public event UIMapInputHandler OnInputTouched;

	#endregion


	#region Properties

	[SerializeField]
	private UnityInputDetectorBehaviour inputDetector;
	[SerializeField]
	private Collider inputCollider;

	#endregion


	#region Initialization

	public void Initialize ()
	{
		inputDetector.OnTouchAndRelease += HandleOnTouchAndRelease;
	}

	/// <summary>
	/// The touch data is not used; only the fact that a touch happened is passed on.
	/// </summary>
	private void HandleOnTouchAndRelease (UnityInputDetectorTouch touch)
	{
		if (OnInputTouched != null)
		{
			OnInputTouched.Invoke(this);
		}
	}

	#endregion


	#region Operations

	public void EnableInput()
	{
		ToggleInput(true);
	}

	public void DisableInput()
	{
		ToggleInput(false);
	}

	private void ToggleInput(bool isEnabled)
	{
		inputCollider.enabled = isEnabled;
		inputDetector.enabled = isEnabled;
	}

	#endregion
}
