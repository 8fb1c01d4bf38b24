namespace LorleMex
{
	// What the SDK's pages ask of the game: which settings it has, their values, and how its pages close.
	public interface ICsConnector
	{
		bool HasSoundSettings();
		bool HasInAppPurchase();
		bool HasCustomToggle();

		bool GetShowPromotion();
		void SetShowPromotion(bool showPromotion);
		bool GetMusicEnabled();
		void SetMusicEnabled(bool musicEnabled);
		bool GetSoundEnabled();
		void SetSoundEnabled(bool soundEnabled);
		bool GetInAppPurchaseEnabled();
		void SetInAppPurchaseEnabled(bool inAppPurchaseEnabled);
		bool GetCustomToggleEnabled();
		void SetCustomToggleEnabled(bool customToggleEnabled);

		// true: the promo page is part of the main screen overlay (its camera slides in); false: it is a scene of its own.
		bool IsOnScreenPromoPage();
		void ClosePromoPage();
		void CloseParentsPage();
	}
}
