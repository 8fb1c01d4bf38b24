/*
 * Newsletter button. ShowButton takes the saved subscription link when there is one, otherwise
 * keeps the general address, and then makes the button visible. A touch only raises
 * OnSubscribeButtonTouched. Opening runs through the parents lock: a click is logged when the lock
 * shows, and an enter event when the address opens after unlocking.
 */
using UnityEngine;

namespace LorleMex.PromoPage
{
	// The promo page's newsletter button; touched, it opens the subscription address behind the parents lock.
	public class CsPromoPageSubscribeButton : MonoBehaviour, ICsParentsLockUnlockable
	{
		public delegate void CsPromoPageSubscribeButtonHandler(CsPromoPageSubscribeButton subscribeButton);

		public event CsPromoPageSubscribeButtonHandler OnSubscribeButtonTouched;

		/// <summary>
		/// This default holds until ShowButton finds saved mail data; a saved link replaces it even
		/// when that link is empty.
		/// </summary>
		private string subscribeUrl = CsGeneralUrls.SubscribeUrl;

		private void Start()
		{
			GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
		}

		public void ShowButton()
		{
			CsDataMail mailData = CsDataManager.GetDataManager().GetMailData();
			if (mailData != null)
			{
				subscribeUrl = mailData.url;
			}
			gameObject.SetActive(true);
		}

		private void OnTouchRelease(CsUnityInputDetectorTouch touch)
		{
			if (OnSubscribeButtonTouched != null)
			{
				OnSubscribeButtonTouched(this);
			}
		}

		public void OnOpen()
		{
			Application.OpenURL(subscribeUrl);
			CsTracking.LogEvent(CsTrackingEvents.CrossPromoEnterNewsLetter);
		}

		public void OnTryingToOpen()
		{
			CsTracking.LogEvent(CsTrackingEvents.CrossPromoClickNewsLetter);
		}

		/// <summary>
		/// Each outcome removes both handlers, so the next lock screen showing starts with this
		/// button unsubscribed.
		/// </summary>
		public void OnParentsLockLocked(CsParentsLockScreen parentsLockScreen)
		{
			parentsLockScreen.OnLocked -= OnParentsLockLocked;
			parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;
		}

		public void OnParentsLockUnlocked(CsParentsLockScreen parentsLockScreen)
		{
			parentsLockScreen.OnLocked -= OnParentsLockLocked;
			parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;

			OnOpen();
		}
	}
}
