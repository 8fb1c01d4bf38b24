/*
 * Scales its object between its Awake scale and zero in x and y, keeping z, over 0.35 s with back
 * easing. It raises OnAnimatedPopUp or OnAnimatedPopDown when a scale animation completes. A new
 * animation stops the running one and starts from the current scale. The immediate pop-down sets
 * zero scale and raises no event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LorleMex.ParentsPage.InfoPopUp
{
	public class CsInfoPopUpAnimator : MonoBehaviour
	{
		public delegate void CsInfoPopUpAnimatorHandler(CsInfoPopUpAnimator infoPopUpAnimator);

		public event CsInfoPopUpAnimatorHandler OnAnimatedPopUp;
		public event CsInfoPopUpAnimatorHandler OnAnimatedPopDown;
		
		private Transform infoPopUp;
		private Vector3 baseScale;

		private CsTask popAnimationTask = null;


		private void Awake()
		{
			infoPopUp = transform;
			// The scale captured once here is the full-size target for every pop-up.
			baseScale = infoPopUp.localScale;
		}

		public void AnimatePopUp()
		{
			AnimatePop(true);
		}

		public void AnimatePopDown()
		{
			AnimatePop(false);
		}

		public void AnimatePopDownImmediate()
		{
			infoPopUp.localScale = new Vector3(0.0f, 0.0f, baseScale.z);
		}

		private void AnimatePop(bool isPopUp)
		{
			Vector3 endPopScale = isPopUp ? baseScale : new Vector3(0.0f, 0.0f, baseScale.z);

			// easeIn is the opposite of isPopUp: popping up eases out and popping down eases in.
			StartPopAnimationTask(EaseScaleTo(infoPopUp.localScale, endPopScale, 0.35f, !isPopUp));
		}
		
		private void StartPopAnimationTask(IEnumerator popAnimation)
		{
			if (popAnimationTask != null)
			{
				popAnimationTask.Stop();
			}
			popAnimationTask = new CsTask(popAnimation, true);
		}

		private IEnumerator EaseScaleTo(Vector3 startScale, Vector3 endScale, float time, bool easeIn)
		{
			float progress = 0.0f;
			while (progress < 1.0f)
			{
				progress += Time.deltaTime / time;
				progress = Mathf.Clamp(progress, 0.0f, 1.0f);
				
				double easingFactor = easeIn ? CsBack.EaseIn(progress, 0.0, 1.0, 1.0) : CsBack.EaseOut(progress, 0.0, 1.0, 1.0);
				infoPopUp.localScale = startScale + (float)easingFactor * (endScale - startScale);

				yield return null;
			}
			
			OnEaseScaleToCompleted(easeIn);
		}

		private void OnEaseScaleToCompleted(bool easeIn)
		{
			// easeIn false means a pop-up ran, so OnAnimatedPopUp fires; true means a pop-down
			// ran.
			CsInfoPopUpAnimatorHandler handler = !easeIn ? OnAnimatedPopUp : OnAnimatedPopDown;
			if (handler != null)
			{
				handler(this);
			}
		}
	}
}
