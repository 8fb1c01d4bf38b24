using UnityEngine;

namespace LorleMex
{
	// The game's EscapeButton (the Android back key) telling which listener heard it.
	public class CsBackButtonListener : EscapeButton
	{
		public delegate void CsBackButtonListenerHandler(CsBackButtonListener backButtonListener);

		public event CsBackButtonListenerHandler OnBackButtonTouched;

		private void Awake()
		{
			OnEscapeButton += OnBackButton;
		}

		private void OnBackButton()
		{
			if (OnBackButtonTouched != null)
			{
				OnBackButtonTouched(this);
			}
		}
	}
}
