/*
 * Fades the shadow material's "_Alpha" between 0 and 1 over 0.35 s, with the same back easing and
 * direction as the pop-up's scale, so the shadow and the pop-up move together. It raises no event,
 * and CsInfoPopUp waits only on CsInfoPopUpAnimator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LorleMex.ParentsPage.InfoPopUp
{
	public class CsInfoPopUpShadowAnimator : MonoBehaviour
	{
		private Material shadowMaterial;

		private CsTask popAnimationTask = null;


		private void Awake()
		{
			// Unity's renderer.material returns this renderer's own material instance, so alpha
			// changes do not affect other objects that share the material.
			shadowMaterial = renderer.material;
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
			shadowMaterial.SetFloat("_Alpha", 0.0f);
		}
	
		private void AnimatePop(bool isPopUp)
		{
			float endPopAlpha = isPopUp ? 1.0f : 0.0f;

			// Starts from the current alpha, so reversing midway continues from where the fade is
			// now.
			StartPopAnimationTask(EaseAlphaTo(shadowMaterial.GetFloat("_Alpha"), endPopAlpha, 0.35f, !isPopUp));
		}
		
		private void StartPopAnimationTask(IEnumerator popAnimation)
		{
			if (popAnimationTask != null)
			{
				popAnimationTask.Stop();
			}
			popAnimationTask = new CsTask(popAnimation, true);
		}

		private IEnumerator EaseAlphaTo(float startAlpha, float endAlpha, float time, bool easeIn)
		{
			float progress = 0.0f;
			while (progress < 1.0f)
			{
				progress += Time.deltaTime / time;
				progress = Mathf.Clamp(progress, 0.0f, 1.0f);
				
				double easingFactor = easeIn ? CsBack.EaseIn(progress, 0.0, 1.0, 1.0) : CsBack.EaseOut(progress, 0.0, 1.0, 1.0);
				shadowMaterial.SetFloat("_Alpha", startAlpha + (float)easingFactor * (endAlpha - startAlpha));

				yield return null;
			}
		}
	}
}
