/*
 * Checks each frame, in LateUpdate, whether Escape was released and raises OnEscapeButton; on
 * Android, Unity reports the back button as Escape. ExecuteEscape quits the application.
 */
using UnityEngine;

public class EscapeButton : MonoBehaviour
{
	public delegate void EscapeButtonHandler();
	public event EscapeButtonHandler OnEscapeButton;

	#region Mono events

	private void LateUpdate()
	{
		ListenToEscapeButton();
	}

	#endregion


	#region Input

	private void ListenToEscapeButton()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (OnEscapeButton != null)
			{
				OnEscapeButton();
			}
		}
	}

	#endregion


	#region Static

	public static void ExecuteEscape()
	{
		Application.Quit();
	}

	#endregion
}
