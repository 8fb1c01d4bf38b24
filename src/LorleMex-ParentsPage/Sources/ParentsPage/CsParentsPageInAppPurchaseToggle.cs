/*
 * Empty subclass so the parents page can find the in-app purchase toggle by type.
 */
namespace LorleMex.ParentsPage {
	public class CsParentsPageInAppPurchaseToggle : CsParentsPageOptionToggleButton {

	}
}
