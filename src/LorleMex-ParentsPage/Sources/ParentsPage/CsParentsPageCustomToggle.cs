/*
 * Empty subclass so the parents page can find the custom toggle by type.
 */
namespace LorleMex.ParentsPage {
    public class CsParentsPageCustomToggle : CsParentsPageOptionToggleButton {

    }
}
