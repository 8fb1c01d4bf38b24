/*
 * Offers the rate-me pop-up each time the rate-me button finishes animating in. If CsRateMeManager
 * says it is time, the pop-up is shown only when neither the main screen overlay nor the pop-up
 * itself is covering the screen. Other screens see this one as covering exactly while the pop-up
 * is.
 */
using LorleMex.RateMe;
using LorleMex.RateMe.PopUp;
using UnityEngine;

namespace LorleMex {
    public class CsRateMePopUpScreen : MonoBehaviour, ICsScreenCoverable {

        [SerializeField] private CsRateMeButtonAnimator rateMeButtonAnimator;
        [SerializeField] private CsRateMePopUp rateMePopUp;

        private void Start() {
            rateMeButtonAnimator.OnRateMeButtonAnimatedIn += OnRateMeButtonAnimatedIn;
        }

        private void OnRateMeButtonAnimatedIn(CsRateMeButtonAnimator rateMeButtonAnimator) {
            bool isTimeForPopUp = CsRateMeManager.IsTimeForPopUp();
            if (isTimeForPopUp) {
                TryShowPopUp();
            }
        }

        private void TryShowPopUp() {
            if (AssertEmptyScreen()) {
                rateMePopUp.ShowPopUp();
            }
        }

        private bool AssertEmptyScreen() {
            bool isScreenEmpty = false;
            if (!CsMainScreenOverlay.IsScreenCovering()) {
                isScreenEmpty = !rateMePopUp.IsScreenCovering();
            }
            return isScreenEmpty;
        }

        public bool IsScreenCovering() {
            return rateMePopUp.IsScreenCovering();
        }
    }
}
