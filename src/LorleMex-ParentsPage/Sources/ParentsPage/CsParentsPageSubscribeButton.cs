/*
 * Opens a newsletter subscription URL after the parents page approves a touch. Start replaces the
 * default URL with the mail data URL when that data exists. OnOpen opens the URL and logs tracking
 * only when the URL is non-empty, so an empty configured URL leaves the button doing nothing.
 */
using UnityEngine;

namespace LorleMex.ParentsPage {
    public class CsParentsPageSubscribeButton : MonoBehaviour, ICsOpenable {
        public event ICsOpenableHandler Open;

        private string subscribeUrl = CsGeneralUrls.SubscribeUrl;

        private void Start() {
            subscribeUrl = GetSubscribeUrl();
            GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
        }

        private string GetSubscribeUrl() {
            string url = subscribeUrl;
            CsDataManager dataManager = CsDataManager.GetDataManager();
            CsDataMail mailData = dataManager.GetMailData();
            if(mailData != null) {
                url = mailData.url;
            }
            return url;
        }

        private void OnTouchRelease(CsUnityInputDetectorTouch touch)
        {
            if (Open != null) {
                Open(this);
            }
        }

        public void OnOpen() {
            if (subscribeUrl.Length > 0) {
                Application.OpenURL(subscribeUrl);
                CsTracking.LogEvent(CsTrackingEvents.ParentsNewsLetter);
            }
        }
    }
}
