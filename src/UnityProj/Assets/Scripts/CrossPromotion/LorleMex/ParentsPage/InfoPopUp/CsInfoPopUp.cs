/*
 * Controls an info pop-up that scales in with a fading shadow and closes through its close button
 * or the back button. The state is Hidden, Shown, or Popping, which covers both showing and
 * hiding. Close input works only in Shown, so touches during an animation are ignored. Start hides
 * the pop-up instantly, and it counts as covering the screen whenever it is not Hidden.
 */
using UnityEngine;
using LorleMex.ParentsPage.InfoPopUp;

namespace LorleMex.ParentsPage.InfoPopUp
{
	public class CsInfoPopUp : MonoBehaviour, ICsScreenCoverable
	{
		[SerializeField]
		private CsInfoPopUpAnimator popUpAnimator;
		
		[SerializeField]
		private CsInfoPopUpShadowAnimator popUpShadowAnimator;
		
		[SerializeField]
		private Transform popUpCloseButton;
		
		private CsInfoPopUpState popUpState = CsInfoPopUpState.Hidden;

		
		private enum CsInfoPopUpState
		{
			Popping,
			Shown,
			Hidden
		}

		void Start()
		{
			popUpCloseButton.GetComponent<CsUnityInputDetectorBehaviour>().OnTouch += OnTouchCloseButton;
			popUpCloseButton.GetComponent<CsBackButtonListener>().OnBackButtonTouched += OnTouchBackButton;
			// Hides instantly so the pop-up starts at zero scale and zero shadow alpha, whatever
			// its scene values.
			HidePopUpImmediate();
		}

		private void SetPopUpState(CsInfoPopUpState state)
		{
			popUpState = state;
		}

		private bool IsReadyForAction()
		{
			return popUpState == CsInfoPopUpState.Shown;
		}

		private void OnTouchCloseButton(CsUnityInputDetectorTouch touch)
		{
			TryToClose();
		}

		private void OnTouchBackButton(CsBackButtonListener backButtonListener)
		{
			TryToClose();
		}

		private void TryToClose()
		{
			if (IsReadyForAction())
			{
				HidePopUp();
			}
		}

		/// <summary>
		/// Has no state check of its own; CsInfoPopUpScreen calls it only when the pop-up is not
		/// covering.
		/// </summary>
		public void ShowPopUp()
		{
			AnimateShowPopUp();
		}

		private void AnimateShowPopUp()
		{
			SetPopUpState(CsInfoPopUpState.Popping);

			// Subscribed for each show and removed in OnPopUpShown, so the handler fires once per
			// animation.
			popUpAnimator.OnAnimatedPopUp += OnPopUpShown;
			popUpAnimator.AnimatePopUp();
			popUpShadowAnimator.AnimatePopUp();
		}

		private void OnPopUpShown(CsInfoPopUpAnimator popUpAnimator)
		{
			popUpAnimator.OnAnimatedPopUp -= OnPopUpShown;
			SetPopUpState(CsInfoPopUpState.Shown);
		}

		private void HidePopUp()
		{
			AnimateHidePopUp(false);
		}

		private void HidePopUpImmediate()
		{
			AnimateHidePopUp(true);
		}

		private void AnimateHidePopUp(bool isImmediate)
		{
			if (isImmediate)
			{
				// The immediate path sets Hidden at once and waits for no event.
				SetPopUpState(CsInfoPopUpState.Hidden);
				popUpAnimator.AnimatePopDownImmediate();
				popUpShadowAnimator.AnimatePopDownImmediate();
			}
			else
			{
				// Popping blocks close input until OnPopUpHidden sets Hidden.
				SetPopUpState(CsInfoPopUpState.Popping);
				
				popUpAnimator.OnAnimatedPopDown += OnPopUpHidden;
				popUpAnimator.AnimatePopDown();
				popUpShadowAnimator.AnimatePopDown();
			}
		}

		private void OnPopUpHidden(CsInfoPopUpAnimator popUpAnimator)
		{
			popUpAnimator.OnAnimatedPopDown -= OnPopUpHidden;
			SetPopUpState(CsInfoPopUpState.Hidden);
		}

		// Public for ICsScreenCoverable
		public bool IsScreenCovering()
		{
			return popUpState != CsInfoPopUpState.Hidden;
		}
	}
}
