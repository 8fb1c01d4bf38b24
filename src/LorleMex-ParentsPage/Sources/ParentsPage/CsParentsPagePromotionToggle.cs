/*
 * Empty subclass so the parents page can find the promotion toggle by type.
 */
namespace LorleMex.ParentsPage {
	public class CsParentsPagePromotionToggle : CsParentsPageOptionToggleButton {

	}
}
