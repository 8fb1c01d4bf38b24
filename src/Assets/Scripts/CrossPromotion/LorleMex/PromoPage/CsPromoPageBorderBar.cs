/*
 * Fills the page's upper bar with either a trailer or, when no trailer data exists, a big title,
 * and adds the subscribe button. The chosen item is created from its prefab under this transform
 * at pointUpper, and its touch event goes to CsPromoPage.OnOpenUnlockable. Once its content has
 * loaded, the item bounces from its current spot to pointTrailer or pointBigTitle. The bounce runs
 * as a CsTask over a coroutine that sets the position each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LorleMex;
using LorleMex.PromoPage;

namespace LorleMex.PromoPage
{
public class CsPromoPageBorderBar : MonoBehaviour
{
	[SerializeField]
	private CsPromoPage promoPage;
	
	[SerializeField]
	private CsPromoPageSubscribeButton subscribeButton;
	
	[SerializeField]
	private CsPromoPageTrailer trailerPrefab;
	
	[SerializeField]
	private CsPromoPageBigTitle bigTitlePrefab;

	[SerializeField]
	private Transform pointUpper;
	
	[SerializeField]
	private Transform pointBigTitle;
	
	[SerializeField]
	private Transform pointTrailer;

	void Start()
	{
	}

	public void ShowBarContent()
	{
		ShowTitle();
		ShowSubscribeButton();
	}

	private void ShowSubscribeButton()
	{
		subscribeButton.ShowButton();
		// Each call adds another handler. ShowBarContent runs once from
		// CsPromoPage.PreparePromoPage; calling it again would also create a second title.
		subscribeButton.OnSubscribeButtonTouched += promoPage.OnOpenUnlockable;
	}

	private void ShowTitle()
	{
		CsDataManager dataManager = CsDataManager.GetDataManager(); 
		// When both kinds of data exist, the trailer wins.
		if (dataManager.HasTrailerData())
		{
			CsDataTrailer trailerData = dataManager.GetTrailerData();
			CreateAndLoadTrailer(trailerData);
		}
		else
		{
			CsDataBigTitle bigTitleData = dataManager.GetBigTitleData();
			CreateAndLoadBigTitle(bigTitleData);
		}
	}
	
	private void CreateAndLoadTrailer(CsDataTrailer trailerData)
	{
		// The local position is set after reparenting, so pointUpper's local coordinates apply in
		// this bar's space.
		CsPromoPageTrailer trailer = (CsPromoPageTrailer)Instantiate(trailerPrefab);
		trailer.OnTrailerLoaded += OnTrailerLoaded;
		trailer.OnTrailerTouched += promoPage.OnOpenUnlockable;

		Transform trailerTransform = trailer.transform;
		trailerTransform.parent = transform;
		trailerTransform.localPosition = pointUpper.localPosition;
		
		trailer.ShowTrailer(trailerData);
	}

	private void OnTrailerLoaded(CsPromoPageTrailer trailer)
	{
		Transform trailerTransform = trailer.transform;

		Vector3 startPoint = trailerTransform.localPosition;
		Vector3 endPoint = pointTrailer.localPosition;
		
		// The trailer bounces for 1.5 s and the big title for 1.0 s, each starting from wherever
		// the item is now, normally pointUpper.
		new CsTask(EaseOutBounceMove(trailerTransform, startPoint, endPoint, 1.5f), true);
	}

	private void CreateAndLoadBigTitle(CsDataBigTitle bigTitleData)
	{
		CsPromoPageBigTitle bigTitle = (CsPromoPageBigTitle)Instantiate(bigTitlePrefab);
		bigTitle.OnBigTitleLoaded += OnBigTitleLoaded;
		bigTitle.OnBigTitleTouched += promoPage.OnOpenUnlockable;

		Transform bigTitleTransform = bigTitle.transform;
		bigTitleTransform.parent = transform;
		bigTitleTransform.localPosition = pointUpper.localPosition;
		
		bigTitle.ShowTitle(bigTitleData);
	}

	private void OnBigTitleLoaded(CsPromoPageBigTitle bigTitle)
	{
		Transform bigTitleTransform = bigTitle.transform;

		Vector3 startPoint = bigTitleTransform.localPosition;
		Vector3 endPoint = pointBigTitle.localPosition;
		
		new CsTask(EaseOutBounceMove(bigTitleTransform, startPoint, endPoint, 1.0f), true);
	}

	/// <summary>
	/// Progress grows by deltaTime/time each frame and is clamped, so the last frame lands exactly
	/// on 1 and on endPosition. For example, with time 1.5 at 60 fps, each frame adds about 0.011,
	/// which takes about 90 frames. The eased factor scales the offset from start to end.
	/// </summary>
	private IEnumerator EaseOutBounceMove(Transform transformToMove, Vector3 startPosition, Vector3 endPosition, float time)
	{
		float progress = 0.0f;
		while (progress < 1.0f)
		{
			progress += Time.deltaTime / time;
			progress = Mathf.Clamp(progress, 0.0f, 1.0f);

			float easingFactor = (float)CsBounce.EaseOut(progress, 0.0, 1.0, 1.0);
			transformToMove.localPosition = startPosition + easingFactor * (endPosition - startPosition);

			yield return null;
		}
	}
}
}
