/*
 * Loads the trailer's picture from the trailer data and keeps its address, raising OnTrailerLoaded
 * once the picture arrives and OnTrailerTouched on a touch release. The listener brings up the
 * parents lock, which calls back through the ICsParentsLockUnlockable methods. OnTryingToOpen only
 * logs the click. An unlock opens the address and logs the entry, while a lock opens nothing.
 */
using UnityEngine;

namespace LorleMex.PromoPage
{
	// The trailer picture shown instead of the big title; touched, it opens the trailer's address behind the parents lock.
	public class CsPromoPageTrailer : MonoBehaviour, ICsParentsLockUnlockable
	{
		public delegate void CsPromoPageTrailerHandler(CsPromoPageTrailer trailer);

		public event CsPromoPageTrailerHandler OnTrailerLoaded;
		public event CsPromoPageTrailerHandler OnTrailerTouched;

		private string url;

		[SerializeField]
		private CsLoadableImage loadableImage;

		private void Start()
		{
			loadableImage.OnImageLoaded += OnTrailerImageLoaded;
			GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
		}

		private void OnTouchRelease(CsUnityInputDetectorTouch touch)
		{
			if (OnTrailerTouched != null)
			{
				OnTrailerTouched(this);
			}
		}

		public void ShowTrailer(CsDataTrailer trailerData)
		{
			url = trailerData.url;
			loadableImage.LoadImage(trailerData.image);
		}

		private void OnTrailerImageLoaded(CsLoadableImage loadableImage)
		{
			if (OnTrailerLoaded != null)
			{
				OnTrailerLoaded(this);
			}
		}

		public void OnOpen()
		{
			CsLogger.Log("CrossPromotion -> Opening url for the trailer (url: " + url + ").");
			Application.OpenURL(url);
			CsTracking.LogEvent(CsTrackingEvents.CrossPromoEnterTrailer);
		}

		public void OnTryingToOpen()
		{
			CsTracking.LogEvent(CsTrackingEvents.CrossPromoClickTrailer);
		}

		public void OnParentsLockLocked(CsParentsLockScreen parentsLockScreen)
		{
			// Both outcomes unhook both handlers, so a later result from the same lock screen no
			// longer reaches this trailer.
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
