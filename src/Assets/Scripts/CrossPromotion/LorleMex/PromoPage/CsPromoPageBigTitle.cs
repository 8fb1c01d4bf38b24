/*
 * Shows one large promoted title from CsDataBigTitle: a headline, a name and a downloaded image.
 * It raises OnBigTitleLoaded when the image finishes loading and OnBigTitleTouched on touch
 * release. As an unlockable, OnTryingToOpen tracks a click and OnOpen opens the stored URL, and
 * both tag their tracking event with the game id. The parents-lock callbacks detach themselves
 * from the lock screen, and only the unlock callback goes on to open the URL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LorleMex;
using LorleMex.PromoPage;

namespace LorleMex.PromoPage
{
public class CsPromoPageBigTitle : MonoBehaviour, ICsParentsLockUnlockable
{
	public delegate void CsPromoPageBigTitleHandler(CsPromoPageBigTitle bigTitle);
	
	public event CsPromoPageBigTitleHandler OnBigTitleLoaded;
	public event CsPromoPageBigTitleHandler OnBigTitleTouched;

	private string nameText;
	private string headlineText;

	private string imageUrl;
	private string url;
	private string gameId;

	[SerializeField]
	private CsLoadableImage loadableImage;
	
	[SerializeField]
	private TextMesh titleTextHeadline;
	
	[SerializeField]
	private TextMesh titleText;

	private void Start()
	{
		loadableImage.OnImageLoaded += OnTitleImageLoaded;
		// Needs a CsUnityInputDetectorBehaviour on the same object.
		GetComponent<CsUnityInputDetectorBehaviour>().OnTouchRelease += OnTouchRelease;
	}

	private void OnTouchRelease(CsUnityInputDetectorTouch touch)
	{
		if (OnBigTitleTouched != null)
		{
			OnBigTitleTouched(this);
		}
	}

	/// <summary>
	/// All fields are stored before the image load starts, because OnOpen and the tracking calls
	/// read url and gameId later.
	/// </summary>
	public void ShowTitle(CsDataBigTitle bigTitleData)
	{
		nameText = bigTitleData.name;
		headlineText = bigTitleData.headline;
		
		imageUrl = bigTitleData.image;
		url = bigTitleData.url;
		gameId = bigTitleData.gid;

		ShowTitleText(headlineText, nameText);
		LoadTitleImage(imageUrl);
	}

	private void ShowTitleText(string headline, string title)
	{
		titleTextHeadline.text = headline;
		titleText.text = title;
	}

	private void LoadTitleImage(string imageUrl)
	{
		loadableImage.LoadImage(imageUrl);
	}

	private void OnTitleImageLoaded(CsLoadableImage loadableImage)
	{
		if (OnBigTitleLoaded != null)
		{
			OnBigTitleLoaded(this);
		}
	}

	public void OnOpen()
	{
		CsLogger.Log("CrossPromotion -> Opening url for a big title " + nameText + " (url: " + url + ").");
		Application.OpenURL(url);
		
		Dictionary<Enum, string> parameters = new Dictionary<Enum, string>();
		parameters.Add(CsTrackingParams.GameID, gameId);

		CsTracking.LogEvent(CsTrackingEvents.CrossPromoEnterLargeIcon, parameters);
	}

	public void OnTryingToOpen()
	{
		Dictionary<Enum, string> parameters = new Dictionary<Enum, string>();
		parameters.Add(CsTrackingParams.GameID, gameId);
		
		CsTracking.LogEvent(CsTrackingEvents.CrossPromoClickLargeIcon, parameters);
	}

	/// <summary>
	/// Removing both handlers means each lock prompt reaches this title at most once; when the lock
	/// stays locked, nothing is opened.
	/// </summary>
	public void OnParentsLockLocked(CsParentsLockScreen parentsLockScreen)
	{
		parentsLockScreen.OnLocked -= OnParentsLockLocked;
		parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;
	}

	/// <summary>
	/// Unsubscribes the same way as on lock, then opens the URL.
	/// </summary>
	public void OnParentsLockUnlocked(CsParentsLockScreen parentsLockScreen)
	{
		parentsLockScreen.OnLocked -= OnParentsLockLocked;
		parentsLockScreen.OnUnlocked -= OnParentsLockUnlocked;

		OnOpen();
	}
}
}
