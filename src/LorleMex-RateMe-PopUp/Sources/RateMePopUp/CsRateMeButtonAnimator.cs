/*
 * Grows the button from zero to its scene scale over 0.35 seconds with an ease-out, then raises
 * OnRateMeButtonAnimatedIn. Start discards the result of CsRateMePopUpTimer.GetPopUpTimer.
 */
using System.Collections;
using UnityEngine;
using LorleMex.RateMe.PopUp;

namespace LorleMex.RateMe {
    // The overlay's rate-me button: pops in when it appears (and starts counting play time for the rate-me pop-up).
    public class CsRateMeButtonAnimator : MonoBehaviour {
        public delegate void CsRateMeButtonAnimatorHandler(CsRateMeButtonAnimator rateMeButtonAnimator);

        public event CsRateMeButtonAnimatorHandler OnRateMeButtonAnimatedIn;

        private Vector3 baseScale;

        private void Start() {
            CsRateMePopUpTimer.GetPopUpTimer();
            baseScale = transform.localScale;
            // Only x and y start at zero, and z keeps its scene value, so the button grows flat in
            // the plane of the screen.
            transform.localScale = new Vector3(0, 0, baseScale.z);
            new CsTask(EaseScaleIn(0.35f), true);
        }

        private IEnumerator EaseScaleIn(float time) {
            Vector3 startScale = transform.localScale;
            float progress = 0;
            while (progress < 1) {
                // Progress adds frame time over the duration. At 60 fps each frame adds 1/60/0.35,
                // about 0.048, so the loop runs about 21 frames. The clamp holds the last step at
                // 1 so the loop ends there.
                progress += Time.deltaTime / time;
                progress = Mathf.Clamp(progress, 0, 1);

                float easingFactor = (float)CsBack.EaseOut(progress, 0, 1, 1);
                transform.localScale = startScale + easingFactor * (baseScale - startScale);

                yield return null;
            }

            if (OnRateMeButtonAnimatedIn != null) {
                OnRateMeButtonAnimatedIn(this);
            }
        }
    }
}
