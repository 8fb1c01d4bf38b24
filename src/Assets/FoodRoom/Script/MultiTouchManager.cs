/*
 * Wraps Unity's global Input.multiTouchEnabled flag; each change affects all touch input app-wide.
 */
using UnityEngine;

public static class MultiTouchManager
{
	public static void EnableMultiTouch()
	{
		Input.multiTouchEnabled = true;
	}

	public static void DisableMultiTouch()
	{
		Input.multiTouchEnabled = false;
	}

	public static bool IsMultiTouchEnabled()
	{
		return Input.multiTouchEnabled;
	}
}
