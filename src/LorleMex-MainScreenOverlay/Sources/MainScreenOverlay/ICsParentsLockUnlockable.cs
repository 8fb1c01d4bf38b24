namespace LorleMex
{
	// Something that opens only behind the parents lock screen (a link out of the game).
	public interface ICsParentsLockUnlockable
	{
		void OnTryingToOpen();
		void OnOpen();
		void OnParentsLockLocked(CsParentsLockScreen parentsLockScreen);
		void OnParentsLockUnlocked(CsParentsLockScreen parentsLockScreen);
	}
}
