/*
 * Keeps two flags. isCovering is what IsScreenCovering reports, and it is true from ShowPopUp
 * until the pop-down animation ends. isShown is true only from the end of the pop-up animation
 * until the next hide. It gates both buttons and the back key, so touches during either animation
 * do nothing. Each completion handler unsubscribes itself, so every show or hide subscribes again.
 */
using UnityEngine;

namespace LorleMex.RateMe.PopUp {
    // The rate-me pop-up: pops up like the info pop-up (CsRateMePopUpAnimator, CsRateMePopUpShadowAnimator). Rate opens
    // the review page, marks this version rated and stops the play timer; later (or the back key) closes it and the
    // play time counts again from zero.
    public class CsRateMePopUp : MonoBehaviour, ICsScreenCoverable {
        [SerializeField]
        private CsRateMePopUpAnimator popUpAnimator;

        [SerializeField]
        private CsRateMePopUpShadowAnimator popUpShadowAnimator;

        [SerializeField]
        private Transform rateButton;

        [SerializeField]
        private Transform laterButton;

        private bool isShown = false;
        private bool isCovering = false;

        private void Start() {
            rateButton.GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRateButton;
            laterButton.GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchLaterButton;
            // The back key is heard through the later button's listener and takes the same path as
            // Later.
            laterButton.GetComponent<CsBackButtonListener>().OnBackButtonTouched += OnTouchBackButton;
            // Starts hidden at once. isCovering stays false until ShowPopUp, so the screen counts
            // as uncovered.
            popUpAnimator.AnimatePopDownImmediate();
            popUpShadowAnimator.AnimatePopDownImmediate();
        }

        public void ShowPopUp() {
            // Set before the animation starts, so the screen already counts as covered while the
            // pop-up is still growing.
            isCovering = true;
            popUpAnimator.OnAnimatedPopUp += OnPopUpShown;
            popUpAnimator.AnimatePopUp();
            popUpShadowAnimator.AnimatePopUp();
        }

        private void OnPopUpShown(CsRateMePopUpAnimator animator) {
            popUpAnimator.OnAnimatedPopUp -= OnPopUpShown;
            isShown = true;
        }

        private void OnTouchRateButton(CsUnityInputDetectorTouch touch) {
            if (isShown) {
                Application.OpenURL(CsDataManager.GetDataManager().GetReviewUrl());
                CsRateMeManager.SetVersionRated();
                CsRateMePopUpTimer.GetPopUpTimer().StopTimer();
                HidePopUp();
            }
        }

        private void OnTouchLaterButton(CsUnityInputDetectorTouch touch) {
            Later();
        }

        private void OnTouchBackButton(CsBackButtonListener backButtonListener) {
            Later();
        }

        private void Later() {
            if (isShown) {
                CsRateMePopUpTimer.GetPopUpTimer().ResetTimer();
                HidePopUp();
            }
        }

        private void HidePopUp() {
            // Cleared before the pop-down begins, so a second touch during the animation is
            // ignored and cannot hide twice.
            isShown = false;
            popUpAnimator.OnAnimatedPopDown += OnPopUpHidden;
            popUpAnimator.AnimatePopDown();
            popUpShadowAnimator.AnimatePopDown();
        }

        private void OnPopUpHidden(CsRateMePopUpAnimator animator) {
            popUpAnimator.OnAnimatedPopDown -= OnPopUpHidden;
            isCovering = false;
        }

        public bool IsScreenCovering() {
            return isCovering;
        }
    }
}
