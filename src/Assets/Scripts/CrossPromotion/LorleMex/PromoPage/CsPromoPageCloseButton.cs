/*
 * Turns both a touch release on this object and a back button press into one
 * OnPromoPageCloseButtonTouched event, which CsPromoPage handles to close the page. Needs
 * CsUnityInputDetectorBehaviour and CsBackButtonListener on the same object.
 */
using UnityEngine;
using LorleMex;
using LorleMex.PromoPage; 

namespace LorleMex.PromoPage
{
public class CsPromoPageCloseButton : MonoBehaviour
{
	public delegate void CsPromoPageCloseButtonHandler(CsPromoPageCloseButton promoPageCloseButton);

	public event CsPromoPageCloseButtonHandler OnPromoPageCloseButtonTouched;

	void Start()
	{
		GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
		GetComponent<CsBackButtonListener>().OnBackButtonTouched += OnTouchBackButton;
	}

	private void OnTouchRelease(CsUnityInputDetectorTouch touch)
	{
		OnCloseButtonTouched();
	}

	private void OnTouchBackButton(CsBackButtonListener backButtonListener)
	{
		OnCloseButtonTouched();
	}

	private void OnCloseButtonTouched()
	{
		// Nothing is raised when there are no subscribers.
		if (OnPromoPageCloseButtonTouched != null)
		{
			OnPromoPageCloseButtonTouched(this);
		}
	}
}
}
