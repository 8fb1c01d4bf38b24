/*
 * Turns a touch release or a back-button press into an Open request. The parents page calls OnOpen
 * only when no pop-up covers the screen, and OnOpen logs the exit event and asks the connector to
 * close the parents page.
 */
using UnityEngine;

namespace LorleMex.ParentsPage {
    public class CsParentsPageHomeButton : MonoBehaviour, ICsOpenable {
        public event ICsOpenableHandler Open;

        private void Start() {
            GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
            GetComponent<CsBackButtonListener>().OnBackButtonTouched += OnTouchBackButton;
        }

        private void OnTouchRelease(CsUnityInputDetectorTouch touch) {
            HomeButtonPressed();
        }

        private void OnTouchBackButton(CsBackButtonListener backButtonListener) {
            HomeButtonPressed();
        }

        private void HomeButtonPressed() {
            if (Open != null) {
                Open(this);
            }
        }

        public void OnOpen() {
            CsTracking.LogEvent(CsTrackingEvents.ParentsExit);
            CsMainScreenOverlay.GetConnector().CloseParentsPage();
        }
    }
}
