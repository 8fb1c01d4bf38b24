/*
 * Fades the "_Alpha" float of this object's renderer material between 0 and 1 over 0.35 seconds,
 * in step with the pop-up scale animator. Each fade starts from the material's current alpha and
 * stops any fade still running. Unlike the scale animator, it raises no completion event.
 */
using System.Collections;
using UnityEngine;

namespace LorleMex.RateMe.PopUp {
    public class CsRateMePopUpShadowAnimator : MonoBehaviour  {

        private Material shadowMaterial;
        private CsTask popAnimationTask;

        private void Awake() {
            // renderer.material returns this renderer's own material instance, so fading it leaves
            // other objects that share the asset unchanged.
            shadowMaterial = renderer.material;
        }

        public void AnimatePopUp() {
            AnimatePop(true);
        }

        public void AnimatePopDown() {
            AnimatePop(false);
        }

        public void AnimatePopDownImmediate() {
            shadowMaterial.SetFloat("_Alpha", 0f);
        }

        private void AnimatePop(bool isPopUp) {
            float endAlpha = isPopUp ? 1f : 0f;
            StartPopAnimationTask(EaseAlphaTo(shadowMaterial.GetFloat("_Alpha"), endAlpha, 0.35f, !isPopUp));
        }

        private void StartPopAnimationTask(IEnumerator popAnimation) {
            if (popAnimationTask != null) {
                popAnimationTask.Stop();
            }

            popAnimationTask = new CsTask(popAnimation, true);
        }

        private IEnumerator EaseAlphaTo(float startAlpha, float endAlpha, float time, bool easeIn) {
            float progress = 0;
            while (progress < 1) {
                progress += Time.deltaTime/time;
                progress = Mathf.Clamp(progress, 0, 1);

                double easingFactor = easeIn ?
                    CsBack.EaseIn(progress, 0, 1, 1) :
                    CsBack.EaseOut(progress, 0, 1, 1);

                shadowMaterial.SetFloat("_Alpha", startAlpha + (float)easingFactor * (endAlpha - startAlpha));

                yield return null;
            }
        }
    }
}
