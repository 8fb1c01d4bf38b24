/*
 * Empty subclass so the parents page can find the music toggle by type.
 */
namespace LorleMex.ParentsPage {
	public class CsParentsPageMusicToggle : CsParentsPageOptionToggleButton {

	}
}
