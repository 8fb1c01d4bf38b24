using UnityEngine;

namespace LorleMex.PromoPage
{
	// The promo page's title, as the promotion data gives it.
	public class CsPromoPageHeadline : MonoBehaviour
	{
		[SerializeField]
		private TextMesh headlineText;

		public void ShowHeadline()
		{
			headlineText.text = CsDataManager.GetDataManager().GetPromotionTitle();
		}
	}
}
