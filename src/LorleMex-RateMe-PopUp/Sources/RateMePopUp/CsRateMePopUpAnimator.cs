/*
 * Scales its own transform between the scale it had in Awake and zero on X and Y, keeping Z, over
 * 0.35 seconds. It raises OnAnimatedPopUp or OnAnimatedPopDown when a run finishes. Starting a new
 * run stops the previous one, and each run begins from the current scale, so reversing
 * mid-animation continues from where it is.
 */
using System.Collections;
using UnityEngine;

namespace LorleMex.RateMe.PopUp {
    public class CsRateMePopUpAnimator : MonoBehaviour {

        public delegate void CsRateMePopUpAnimatorHandler(CsRateMePopUpAnimator rateMePopUpAnimator);

        public event CsRateMePopUpAnimatorHandler OnAnimatedPopUp;
        public event CsRateMePopUpAnimatorHandler OnAnimatedPopDown;

        private Transform rateMePopUp;
        private Vector3 baseScale;
        private CsTask popAnimationTask;

        private void Awake() {
            rateMePopUp = transform;
            baseScale = rateMePopUp.localScale;
        }

        public void AnimatePopUp() {
            AnimatePop(true);
        }

        public void AnimatePopDown() {
            AnimatePop(false);
        }

        public void AnimatePopDownImmediate() {
            rateMePopUp.localScale = new Vector3(0, 0, baseScale.z);
        }

        private void AnimatePop(bool isPopUp) {
            // The ease direction is tied to the target: popping up eases out and popping down
            // eases in. That same flag later picks which completion event fires.
            Vector3 endScale = isPopUp ? baseScale : new Vector3(0, 0, baseScale.z);
            StartPopAnimationTask(EaseScaleTo(rateMePopUp.localScale, endScale, 0.35f, !isPopUp));
        }

        private void StartPopAnimationTask(IEnumerator popAnimation) {
            if (popAnimationTask != null) {
                popAnimationTask.Stop();
            }

            popAnimationTask = new CsTask(popAnimation, true);
        }

        private IEnumerator EaseScaleTo(Vector3 startScale, Vector3 endScale, float time, bool easeIn) {
            float progress = 0;
            while (progress < 1) {
                progress += Time.deltaTime/time;
                progress = Mathf.Clamp(progress, 0, 1);

                double easingFactor = easeIn ?
                    CsBack.EaseIn(progress, 0, 1, 1) :
                    CsBack.EaseOut(progress, 0, 1, 1);

                rateMePopUp.localScale = startScale + (float)easingFactor * (endScale - startScale);

                yield return null;
            }

            OnEaseScaleToCompleted(easeIn);
        }

        private void OnEaseScaleToCompleted(bool easeIn) {
            // easeIn false means a pop-up run just finished; for example, AnimatePopDown passes
            // easeIn true and ends by raising OnAnimatedPopDown.
            CsRateMePopUpAnimatorHandler handler = !easeIn ? OnAnimatedPopUp : OnAnimatedPopDown;
            if (handler != null) {
                handler(this);
            }
        }
    }
}
