using UnityEngine;

namespace LorleMex
{
	// The game's ParentLock (tap the asked number of times) raising OnUnlocked when a parent passed it
	// and OnLocked when it closed without that.
	public class CsParentsLockScreen : ParentLock, ICsScreenCoverable
	{
		public delegate void CsParentsLockScreenHandler(CsParentsLockScreen parentsLockScreen);

		public event CsParentsLockScreenHandler OnLocked;
		public event CsParentsLockScreenHandler OnUnlocked;

		private bool isWaitingForUnlock = false;

		public void ShowLockScreen()
		{
			isWaitingForUnlock = true;
			BringParentLock(gameObject);
		}

		// Sent by ParentLock to the target given to BringParentLock.
		private void OnParentLockUnlocked()
		{
			isWaitingForUnlock = false;
			HideWindow();
			if (OnUnlocked != null)
			{
				OnUnlocked(this);
			}
		}

		public override void HideWindow()
		{
			base.HideWindow();
			if (isWaitingForUnlock)
			{
				isWaitingForUnlock = false;
				if (OnLocked != null)
				{
					OnLocked(this);
				}
			}
		}

		public bool IsScreenCovering()
		{
			return isWaitingForUnlock;
		}
	}
}
