/*
 * Raises Open on touch release. The parents page calls OnOpen only when the info pop-up is not
 * already covering the screen, and OnOpen shows that pop-up through the serialized screen
 * reference.
 */
using UnityEngine;

namespace LorleMex.ParentsPage {
    public class CsParentsPageInfoButton : MonoBehaviour, ICsOpenable {
        public event ICsOpenableHandler Open;

        [SerializeField] private CsInfoPopUpScreen infoPopUpScreen;

        private void Start() {
            GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
        }

        private void OnTouchRelease(CsUnityInputDetectorTouch touch) {
            InfoButtonPressed();
        }

        private void InfoButtonPressed() {
            if (Open != null) {
                Open(this);
            }
        }

        public void OnOpen() {
            infoPopUpScreen.ShowInfoPopUp();
        }
    }
}
