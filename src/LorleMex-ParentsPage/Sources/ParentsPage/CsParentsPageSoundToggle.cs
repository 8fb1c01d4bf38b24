/*
 * Empty subclass so the parents page can find the sound toggle by type.
 */
namespace LorleMex.ParentsPage {
	public class CsParentsPageSoundToggle : CsParentsPageOptionToggleButton {

	}
}
