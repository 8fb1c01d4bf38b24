/*
 * Moves the page camera between an in point and an out point, either at once or with cubic easing
 * over 0.8 s. Awake places it at the in point for standalone pages and at the out point for
 * on-screen ones. Each animation stops the previous one and starts from the camera's current
 * position. When an animation completes it raises OnPageCameraIn or OnPageCameraOut, which
 * CsPromoPage uses to set Open or Closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LorleMex;
using LorleMex.PromoPage;

namespace LorleMex.PromoPage
{
public class CsPromoPageCamera : MonoBehaviour
{
	public delegate void CsPromoPageCameraHandler(CsPromoPageCamera pageCamera);
	
	public event CsPromoPageCameraHandler OnPageCameraIn;
	public event CsPromoPageCameraHandler OnPageCameraOut;
	
	[SerializeField]
	private Camera pageCamera;
	
	[SerializeField]
	private Transform pointCameraIn;
	
	[SerializeField]
	private Transform pointCameraOut;
	
	private CsTask pageCameraAnimationTask = null;

	private void Awake()
	{
		PrepareCameraPosition();
	}

	private void PrepareCameraPosition()
	{
		bool isOnScreenPromoPage = CsMainScreenOverlay.GetConnector().IsOnScreenPromoPage();
		bool moveCameraIn = !isOnScreenPromoPage;

		MoveCameraImmediate(moveCameraIn);
	}

	public void AnimateCameraIn()
	{
		MoveCameraAnimate(true);
	}

	public void AnimateCameraOut()
	{
		MoveCameraAnimate(false);
	}

	private void MoveCameraAnimate(bool moveCameraIn)
	{
		// Stopping the earlier task keeps two coroutines from writing the camera position at the
		// same time.
		if (pageCameraAnimationTask != null)
		{
			pageCameraAnimationTask.Stop();
		}

		Transform transformToMove = pageCamera.transform;
		Vector3 startPosition = transformToMove.localPosition;
		Vector3 endPosition = GetPointPosition(moveCameraIn);

		// The event's delegate is read here, so handlers added after this call are not invoked
		// when the animation completes.
		CsPromoPageCameraHandler onComplete = moveCameraIn ? OnPageCameraIn : OnPageCameraOut;

		// Moving out eases in, with a slow start, and moving in eases out, with a slow finish.
		pageCameraAnimationTask = new CsTask(EaseCubicMove(transformToMove, startPosition, endPosition, 0.8f, !moveCameraIn, onComplete), true);
	}

	private void MoveCameraImmediate(bool moveCameraIn)
	{
		Vector3 position = GetPointPosition(moveCameraIn);
		pageCamera.transform.localPosition = position;
	}

	private Vector3 GetPointPosition(bool pointIn)
	{
		Transform point = pointIn ? pointCameraIn : pointCameraOut;
		Vector3 pointPosition = point.localPosition;

		return pointPosition;
	}

	/// <summary>
	/// Progress is clamped so the last frame sits exactly on endPosition. onComplete runs after
	/// that frame and is null when the event had no subscribers.
	/// </summary>
	private IEnumerator EaseCubicMove(Transform transformToMove, Vector3 startPosition, Vector3 endPosition, float time, bool isEaseIn, CsPromoPageCameraHandler onComplete)
	{
		float progress = 0.0f;
		while (progress < 1.0f)
		{
			progress += Time.deltaTime / time;
			progress = Mathf.Clamp(progress, 0.0f, 1.0f);
			
			float easingFactor = isEaseIn ? (float)CsCubic.EaseIn(progress, 0.0, 1.0, 1.0) : (float)CsCubic.EaseOut(progress, 0.0, 1.0, 1.0);
			transformToMove.localPosition = startPosition + easingFactor * (endPosition - startPosition);
		
			yield return null;
		}

		if (onComplete != null)
		{
			onComplete(this);
		}
	}
}
}
