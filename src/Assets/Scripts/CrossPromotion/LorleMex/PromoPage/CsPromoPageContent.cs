/*
 * Builds the grid of small promoted titles from the data manager and lays them out in columns of
 * four. Each title's touch event goes to CsPromoPage.OnOpenUnlockable. The content's BoxCollider
 * is then resized along x to span from the border bar to just past the last title. GetSmallTitles
 * hands out a copy, so callers cannot change the stored list, and it returns an empty list before
 * ShowSmallTitles has run.
 */
using System.Collections.Generic;
using UnityEngine;
using LorleMex;
using LorleMex.PromoPage;

namespace LorleMex.PromoPage
{
public class CsPromoPageContent : MonoBehaviour
{
	[SerializeField]
	private CsPromoPage promoPage;
	
	[SerializeField]
	private CsPromoPageSmallTitle smallTitlePrefab;

	[SerializeField]
	private Transform smallTitlesContainer;
	/// <summary>
	/// Null until ShowSmallTitles runs.
	/// </summary>
	private List<CsPromoPageSmallTitle> smallTitles = null;
	
	[SerializeField]
	private CsPromoPageBorderBar borderBar;

	private BoxCollider contentCollider;

	/// <summary>
	/// Gaps in local units: horizontalDistance between columns, verticalDistance between rows.
	/// </summary>
	private float horizontalDistance = 0.03f;
	private float verticalDistance = 0.13f;

	private void Awake()
	{
		contentCollider = GetComponent<BoxCollider>();
	}

	void Start()
	{
	}

	public void ShowSmallTitles()
	{
		List<CsDataSmallTitle> smallTitlesData = CsDataManager.GetDataManager().GetSmallTitlesData();
		List<CsPromoPageSmallTitle> smallTitles = CreateSmallTitles(smallTitlesData);

		AdjustContentContainerSize(smallTitles);

		// Stored only after layout and collider sizing have finished.
		this.smallTitles = smallTitles;
	}
	
	public List<CsPromoPageSmallTitle> GetSmallTitles()
	{
		List<CsPromoPageSmallTitle> smallTitlesCopy = new List<CsPromoPageSmallTitle>();
		if (smallTitles != null)
		{
			smallTitlesCopy.AddRange(smallTitles);
		}
		return smallTitlesCopy;
	}
	
	private List<CsPromoPageSmallTitle> CreateSmallTitles(List<CsDataSmallTitle> smallTitlesData)
	{
		List<CsPromoPageSmallTitle> smallTitles = new List<CsPromoPageSmallTitle>();
		Vector3 position = Vector3.zero;

		for (int i = 0; i < smallTitlesData.Count; i++)
		{
			CsDataSmallTitle smallTitleData = smallTitlesData[i];
			CsPromoPageSmallTitle smallTitle = CreateSmallTitleFromData(smallTitleData, i);

			// Titles fill a column from the top down, and every fifth one starts a new column at y
			// 0. For example, with titles 1 wide and 0.5 tall, i=1 to 3 sit at y -0.63, -1.26 and
			// -1.89, and i=4 moves to x 1.03, y 0. Sizes come from each new title's collider
			// bounds.
			if (i != 0 && i % 4 == 0)
			{
				float newX = position.x + smallTitle.collider.bounds.size.x + horizontalDistance;
				position = CsVectorHelper.ModifyXY(position, newX, 0.0f);
			}
			else if (i != 0)
			{
				float newY = position.y - smallTitle.collider.bounds.size.y - verticalDistance;
				position = CsVectorHelper.ModifyY(position, newY);
			}

			Transform smallTitleTransform = smallTitle.transform;
			smallTitleTransform.parent = smallTitlesContainer;
			smallTitleTransform.localPosition = position;

			smallTitles.Add(smallTitle);
		}

		return smallTitles;
	}

	/// <summary>
	/// tileId is the title's index in the data list.
	/// </summary>
	private CsPromoPageSmallTitle CreateSmallTitleFromData(CsDataSmallTitle smallTitleData, int tileId)
	{
		CsPromoPageSmallTitle smallTitle = (CsPromoPageSmallTitle)Instantiate(smallTitlePrefab);
		smallTitle.ShowTitle(smallTitleData, tileId);
		smallTitle.OnSmallTitleTouched += promoPage.OnOpenUnlockable;

		return smallTitle;
	}

	/// <summary>
	/// The left edge is the border bar's world x, and the right edge is the last title's x plus its
	/// width plus horizontalDistance. For example, with the bar at 0 and the last title at 3 with
	/// width 1, the length is 4.03 and the midpoint is 2.015 plus the bar's local x. With no
	/// titles, the border bar stands in as the right item.
	/// </summary>
	private void AdjustContentContainerSize(List<CsPromoPageSmallTitle> smallTitles)
	{
		Transform borderBarTransform = borderBar.transform;
		Transform rightSmallTitleTransform = borderBar.transform;

		if (smallTitles.Count > 0)
		{
			CsPromoPageSmallTitle rightSmallTitle = smallTitles[smallTitles.Count - 1];
			rightSmallTitleTransform = rightSmallTitle.transform;
		}

		float leftPoint = borderBarTransform.position.x;
		float rightPoint = rightSmallTitleTransform.position.x + rightSmallTitleTransform.collider.bounds.size.x + horizontalDistance;

		float contentLength = Mathf.Abs(rightPoint - leftPoint);

		float contentMidPoint = (contentLength / 2.0f) + borderBarTransform.localPosition.x;

		AdjustContentColliderSize(contentLength, contentMidPoint);
	}

	/// <summary>
	/// Only the x parts of the collider's size and center change.
	/// </summary>
	private void AdjustContentColliderSize(float contentLength, float contentMidPoint)
	{
		Vector3 newSize = CsVectorHelper.ModifyX(contentCollider.size, contentLength);
		Vector3 newPoint = CsVectorHelper.ModifyX(contentCollider.center, contentMidPoint);

		contentCollider.size = newSize;
		contentCollider.center = newPoint;
	}
}
}
