/*
 * Wraps a CsInfoPopUp, showing it only when it is not already covering the screen and reporting
 * its covering state as its own.
 */
using UnityEngine;
using LorleMex.ParentsPage.InfoPopUp;

namespace LorleMex.ParentsPage
{
	public class CsInfoPopUpScreen : MonoBehaviour, ICsScreenCoverable
	{
		[SerializeField]
		private CsInfoPopUp infoPopUp;

		void Start()
		{

		}

		public void ShowInfoPopUp()
		{
			if (AssertEmptyScreen())
			{
				infoPopUp.ShowPopUp();
			}
		}

		/// <summary>
		/// True only while the pop-up is Hidden, so ShowInfoPopUp does nothing while the pop-up is
		/// popping or shown.
		/// </summary>
		private bool AssertEmptyScreen()
		{
			return !infoPopUp.IsScreenCovering();
		}

		// Public for ICsScreenCoverable
		public bool IsScreenCovering()
		{
			return infoPopUp.IsScreenCovering();
		}
	}
}
