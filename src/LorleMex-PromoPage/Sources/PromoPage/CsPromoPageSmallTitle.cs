/*
 * A promo page tile: ShowTitle stores one CsDataSmallTitle and starts loading its picture. A touch
 * only raises OnSmallTitleTouched and leaves opening to whoever listens.
 * CsMainScreenOverlay.OpenUnlockable calls OnTryingToOpen, which logs the click, and subscribes
 * the lock handlers; after an unlock the tile opens its address and logs an enter event with the
 * game id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorleMex.PromoPage
{
	// A game's tile on the promo page: its picture and name; touched, it opens the game's address behind the parents lock.
	public class CsPromoPageSmallTitle : MonoBehaviour, ICsParentsLockUnlockable
	{
		public delegate void CsPromoPageSmallTitleHandler(CsPromoPageSmallTitle smallTitle);

		public event CsPromoPageSmallTitleHandler OnSmallTitleTouched;

		private string nameText;
		private string url;
		private string gameId;
		/// <summary>
		/// The tile's position as given by the caller, used only in the log line.
		/// </summary>
		private int tileId;

		[SerializeField]
		private CsLoadableImage loadableImage;

		[SerializeField]
		private TextMesh titleText;

		private void Start()
		{
			GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
		}

		private void OnTouchRelease(CsUnityInputDetectorTouch touch)
		{
			if (OnSmallTitleTouched != null)
			{
				OnSmallTitleTouched(this);
			}
		}

		public void ShowTitle(CsDataSmallTitle smallTitleData, int tileId)
		{
			this.tileId = tileId;
			nameText = smallTitleData.name;
			url = smallTitleData.url;
			gameId = smallTitleData.gid;

			titleText.text = nameText;
			loadableImage.LoadImage(smallTitleData.image);
		}

		public void OnOpen()
		{
			CsLogger.Log("CrossPromotion -> Opening url for small title " + tileId + " " + nameText + " (url: " + url + ").");
			Application.OpenURL(url);

			CsTracking.LogEvent(CsTrackingEvents.CrossPromoEnterSmallIcon, GetTrackingParameters());
		}

		public void OnTryingToOpen()
		{
			CsTracking.LogEvent(CsTrackingEvents.CrossPromoClickSmallIcon, GetTrackingParameters());
		}

		private Dictionary<Enum, string> GetTrackingParameters()
		{
			Dictionary<Enum, string> parameters = new Dictionary<Enum, string>();
			parameters.Add(CsTrackingParams.GameID, gameId);
			return parameters;
		}

		/// <summary>
		/// Both lock outcomes remove both handlers, so each lock screen showing belongs to one
		/// attempt and a later unlock for another link does not open this tile.
		/// </summary>
		public void OnParentsLockLocked(CsParentsLockScreen parentsLockScreen)
		{
			parentsLockScreen.OnLocked -= OnParentsLockLocked;
			parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;
		}

		public void OnParentsLockUnlocked(CsParentsLockScreen parentsLockScreen)
		{
			parentsLockScreen.OnLocked -= OnParentsLockLocked;
			parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;

			OnOpen();
		}
	}
}
