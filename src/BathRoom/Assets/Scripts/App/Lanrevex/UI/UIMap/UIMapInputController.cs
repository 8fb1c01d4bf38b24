/*
 * Gathers the map's buttons, initializes them and turns their touches into the events UIMap
 * listens to. Home, close and toggle raise events without arguments, and room touches pass the
 * touched room's type. EnableInputs and DisableInputs reach the buttons through two private
 * events, to which each registered input adds its enable and disable methods. Calling Initialize a
 * second time would add every subscription again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMapInputController : MonoBehaviour
{
	public delegate void UIMapInputControllerHandler();
	public delegate void UIMapRoomInputControllerHandler(RoomType roomType);


	#region Events

	/// <summary>
	/// Broadcast targets filled by AssignInputToEvents; raising one switches every registered input
	/// at once.
	/// </summary>
	private event UIMapInputControllerHandler OnEnableInput;
	private event UIMapInputControllerHandler OnDisableInput;

	public event UIMapInputControllerHandler OnHomeInputTouched;
	public event UIMapInputControllerHandler OnCloseInputTouched;
	public event UIMapInputControllerHandler OnToggleInputTouched;
	public event UIMapRoomInputControllerHandler OnRoomInputTouched;

	#endregion


	#region Inspector

	[SerializeField]
	private UIMapInput homeInput;

	[SerializeField]
	private UIMapInput closeInput;

	[SerializeField]
	private UIMapInput toggleInput;

	[SerializeField]
	private List<UIMapRoomInput> roomInputs;

	#endregion


	#region Lifecycle events

	public void Initialize ()
	{
		InitInputs();
		InitRoomInputs();
	}

	#endregion


	#region Control

	public void EnableInputs()
	{
		if (OnEnableInput != null)
		{
			OnEnableInput();
		}
	}

	public void DisableInputs()
	{
		if (OnDisableInput != null)
		{
			OnDisableInput();
		}
	}

	#endregion


	#region Behaviour

	private void AssignInputToEvents(UIMapInput mapInput)
	{
		OnEnableInput += mapInput.EnableInput;
		OnDisableInput += mapInput.DisableInput;
	}

	private void InitRoomInputs()
	{
		foreach (UIMapRoomInput roomInput in roomInputs)
		{
			roomInput.Initialize();
			roomInput.OnInputTouched += HandleOnRoomInputTouched;
			AssignInputToEvents(roomInput);
		}
	}

	private void InitInputs()
	{
		homeInput.Initialize();
		closeInput.Initialize();
		toggleInput.Initialize();

		// The toggle input is not registered, so EnableInputs and DisableInputs leave it alone and
		// it can still open the hidden map.
		AssignInputToEvents(homeInput);
		AssignInputToEvents(closeInput);

		homeInput.OnInputTouched += HandleOnHomeInputTouched;
		closeInput.OnInputTouched += HandleOnCloseInputTouched;
		toggleInput.OnInputTouched += HandleOnToggleInputTouched;
	}

	private void HandleOnToggleInputTouched(UIMapInput mapInput)
	{
		if (OnToggleInputTouched != null)
		{
			OnToggleInputTouched();
		}
	}

	private void HandleOnCloseInputTouched(UIMapInput mapInput)
	{
		if (OnCloseInputTouched != null)
		{
			OnCloseInputTouched();
		}
	}

	private void HandleOnHomeInputTouched(UIMapInput mapInput)
	{
		if (OnHomeInputTouched != null)
		{
			OnHomeInputTouched();
		}
	}

	private void HandleOnRoomInputTouched(UIMapInput mapInput)
	{
		if (OnRoomInputTouched != null)
		{
			// The cast holds because InitRoomInputs subscribes this handler only to room inputs.
			UIMapRoomInput roomInput = (UIMapRoomInput)mapInput;
			RoomType roomType = roomInput.GetRoomType();
			OnRoomInputTouched(roomType);
		}
	}

	#endregion
}
