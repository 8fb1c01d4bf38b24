namespace LorleMex
{
	/// <summary>
	/// CsTracking writes the member name itself into the log line, so renaming a member changes the
	/// logged text.
	/// </summary>
	public enum CsTrackingEvents
	{
		ParentsExit,
		ParentsFacebook,
		ParentsNewsLetter,
		ParentsPromoToggle,
		ParentsInAppPurchaseToggle,
		ParentsCustomToggle,
		CrossPromoEnter,
		CrossPromoExit,
		CrossPromoClickLargeIcon,
		CrossPromoEnterLargeIcon,
		CrossPromoClickSmallIcon,
		CrossPromoEnterSmallIcon,
		CrossPromoClickTrailer,
		CrossPromoEnterTrailer,
		CrossPromoClickNewsLetter,
		CrossPromoEnterNewsLetter
	}
}
