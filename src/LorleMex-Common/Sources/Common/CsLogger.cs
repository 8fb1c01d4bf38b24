/*
 * Passes SDK log messages straight to Unity's debug log, unchanged.
 */
using UnityEngine;

namespace LorleMex
{
	public class CsLogger
	{
		public static void Log(string message)
		{
			Debug.Log(message);
		}
	}
}
