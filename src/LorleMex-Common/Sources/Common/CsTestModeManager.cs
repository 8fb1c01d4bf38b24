using UnityEngine;

namespace LorleMex
{
	// Test mode (timers and logs shown on screen for testers): allowed in the editor, switched on by the saved "lorlemextestmode" flag.
	public class CsTestModeManager
	{
		public delegate void CsTestModeManagerHandler();

		public event CsTestModeManagerHandler OnTestModeAllow;

		private static CsTestModeManager instance;

		public static CsTestModeManager GetInstance()
		{
			if (instance == null)
			{
				instance = new CsTestModeManager();
			}
			return instance;
		}

		public bool IsTestModeAllowed()
		{
			return Application.isEditor;
		}

		public bool IsTestModeEnabled()
		{
			return PlayerPrefs.GetInt("lorlemextestmode", 0) == 1;
		}
	}
}
