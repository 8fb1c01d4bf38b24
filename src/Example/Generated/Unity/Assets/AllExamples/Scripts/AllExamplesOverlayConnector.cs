using LorleMex;

// The game's answers to the maker's overlay and pages: the parents page's switches are the settings
// SavingManager keeps (sound, music, promotion); the game sells nothing and has no custom switch.
public class AllExamplesOverlayConnector : ICsConnector {
	public bool HasSoundSettings() {
		return true;
	}

	public bool HasInAppPurchase() {
		return false;
	}

	public bool HasCustomToggle() {
		return false;
	}

	public bool GetShowPromotion() {
		return SavingManager.GetManager().promotionEnabled;
	}

	public void SetShowPromotion(bool showPromotion) {
		SavingManager.GetManager().promotionEnabled = showPromotion;
		SavingManager.GetManager().Save();
	}

	public bool GetMusicEnabled() {
		return SavingManager.GetManager().musicEnabled;
	}

	public void SetMusicEnabled(bool musicEnabled) {
		SavingManager.GetManager().musicEnabled = musicEnabled;
		SavingManager.GetManager().Save();
	}

	public bool GetSoundEnabled() {
		return SavingManager.GetManager().soundEnabled;
	}

	public void SetSoundEnabled(bool soundEnabled) {
		SavingManager.GetManager().soundEnabled = soundEnabled;
		SavingManager.GetManager().Save();
	}

	// No in-app purchases: the switch is never shown, so it is always off.
	public bool GetInAppPurchaseEnabled() {
		return false;
	}

	public void SetInAppPurchaseEnabled(bool inAppPurchaseEnabled) {
	}

	// No custom switch: never shown, always off.
	public bool GetCustomToggleEnabled() {
		return false;
	}

	public void SetCustomToggleEnabled(bool customToggleEnabled) {
	}

	public bool IsOnScreenPromoPage() {
		return true;
	}

	// Only a promo page that is a scene of its own closes through the connector: back to the examples.
	public void ClosePromoPage() {
		ExampleLoader.LoadScene("allexamples");
	}

	public void CloseParentsPage() {
		CsMainScreenOverlay.GetOverlay().CloseParentsPage();
	}
}
