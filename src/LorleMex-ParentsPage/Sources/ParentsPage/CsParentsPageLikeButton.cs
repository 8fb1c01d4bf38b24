/*
 * Opens the Facebook page on touch, preferring the app link and falling back to the web link. The
 * URLs come from the data manager's Facebook data when it is present. On iPhone it opens the app
 * link, waits one second, and opens the web page only if the application was not paused meanwhile.
 * On Android it tries the app link through CsAndroidFacebookLauncher and falls back when that
 * reports failure, and in the Windows and macOS editors it opens the web link directly. The
 * tracking event is logged on every call, including on platforms that open nothing.
 */
using System.Collections;
using UnityEngine;

namespace LorleMex.ParentsPage {
    public class CsParentsPageLikeButton : MonoBehaviour, ICsOpenable {
        public event ICsOpenableHandler Open;

        private string facebookPageUrlObbeTor = CsGeneralUrls.FacebookUrl;
        private string facebookPageUrl = string.Empty;
        private string facebookPageUrlApp = string.Empty;

        private bool leftApp = false;
        private bool isOpeningFacebookPage;

        private void Start() {
            PrepareFacebookUrls();
            GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
        }

        private void PrepareFacebookUrls() {
            CsDataManager dataManager = CsDataManager.GetDataManager();
            CsDataFacebook facebook = dataManager.GetFacebookData();
            if(facebook != null) {
                facebookPageUrl = facebook.urllike;
                facebookPageUrlApp = facebook.appurllike;
            }
        }

        private string GetFacebookPageUrl() {
            // An empty configured URL falls back to the constant held in facebookPageUrlObbeTor.
            string pageUrl = facebookPageUrl.Length > 0 ? facebookPageUrl : facebookPageUrlObbeTor;
            return pageUrl;
        }

        private void OnTouchRelease(CsUnityInputDetectorTouch touch) {
            if (Open != null) {
                Open(this);
            }
        }

        private IEnumerator OpenFacebookPageOnIPhone() {
            // This flag stops OnOpen from starting a second coroutine while one is still waiting.
            isOpeningFacebookPage = true;
            if (facebookPageUrlApp.Length > 0) {
                Application.OpenURL(facebookPageUrlApp);
            }
            yield return new WaitForSeconds(1f);
            // A pause during the wait is taken to mean the app link took over, so the fallback is
            // skipped and the flag is cleared for the next attempt.
            if (leftApp) {
                leftApp = false;
            } else {
                Application.OpenURL(GetFacebookPageUrl());
            }
            isOpeningFacebookPage = false;
        }

        private void OnApplicationPause() {
            leftApp = true;
        }

        private void OpenFacebookPageOnAndroid() {
            bool openURL = false;
            if (facebookPageUrlApp.Length > 0) {
                openURL = CsAndroidFacebookLauncher.OpenUrl(facebookPageUrlApp);
            }

            if (!openURL) {
                Application.OpenURL(GetFacebookPageUrl());
            }
        }

        public void OnOpen() {
            switch (Application.platform) {
                case RuntimePlatform.IPhonePlayer:
                    if (!isOpeningFacebookPage) {
                        StartCoroutine(OpenFacebookPageOnIPhone());
                    }
                    break;
                case RuntimePlatform.Android:
                    OpenFacebookPageOnAndroid();
                    break;
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.OSXEditor:
                    Application.OpenURL(GetFacebookPageUrl());
                    break;
            }
            CsTracking.LogEvent(CsTrackingEvents.ParentsFacebook);
        }
    }
}
