using LorleMex.ParentsPage.InfoPopUp;

namespace LorleMex.RateMe.PopUp
{
	// The rate-me pop-up is the SDK's info pop-up (pops up, closes with its close button or the back key) under its own name.
	public class CsRateMePopUp : CsInfoPopUp
	{
	}
}
