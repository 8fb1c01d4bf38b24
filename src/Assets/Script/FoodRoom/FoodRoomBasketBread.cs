/*
 * Handles a basket bread that the player drags onto the sandwich. A touch starts the Drag and
 * raises the bottom-bread or top-bread event, and the release anywhere puts the matching sandwich
 * bread where the basket bread was dropped, hands it to the sandwich and snaps the basket bread
 * back. usedBreadNum only changes from outside, through SetUsedBreadNum or the public field. After
 * a drop, the collider stays off until EnableCollider is called.
 */
using UnityEngine;

// The bread in the basket: drag it out and drop it to put the next bread on the sandwich
// (the bottom bread when no bread is used yet, else the top bread).
public class FoodRoomBasketBread : MonoBehaviour
{
	public delegate void BasketBreadEventHandler(Transform bread);
	public event BasketBreadEventHandler OnBottomBreadDragged;
	public event BasketBreadEventHandler OnTopBreadDragged;

	public int usedBreadNum;

	[SerializeField]
	private FoodRoomSandwichContainer sandwich;

	private Drag drag;
	private Vector3 originPos;
	private Vector3 originScale;

	void Start()
	{
		drag = GetComponent<Drag>();
		originPos = transform.position;
		originScale = transform.localScale;
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
	}

	public void SetUsedBreadNum(int num)
	{
		usedBreadNum = num;
	}

	public void EnableCollider()
	{
		collider.enabled = true;
	}

	public void DisableCollider()
	{
		collider.enabled = false;
	}

	public void FireNotice()
	{
		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.easeInOutSine;
		param.loopType = LeanTweenType.pingPong;
		// Pulses between the original scale and 1.2 times it for 1.2 s; then StopNotice cancels
		// the tween and restores the scale.
		LeanTween.scale(gameObject, originScale * 1.2f, 0.3f, param.ToHash());
		Invoke("StopNotice", 1.2f);
	}

	private void StopNotice()
	{
		CancelInvoke("StopNotice");
		LeanTween.cancel(gameObject);
		transform.localScale = originScale;
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		StopNotice();
		// The release event is static, so subscribing here and unsubscribing in OnRelease handles
		// exactly one drop per touch.
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnRelease;
		ToggleDragColliders(true);
		drag.StartDragging(touch.fingerId, touch.camera);

		BasketBreadEventHandler handler = usedBreadNum == 0 ? OnBottomBreadDragged : OnTopBreadDragged;
		if (handler != null)
		{
			handler(transform);
		}
	}

	private void OnRelease(UnityInputDetectorTouch touch)
	{
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnRelease;
		drag.StopDragging();
		ToggleDragColliders(false);
		DisableCollider();

		Transform bread = usedBreadNum == 0 ? sandwich.bottomBread : sandwich.topBread;
		bread.position = transform.position;
		bread.GetComponentInChildren<Renderer>().enabled = true;
		sandwich.PutBread(bread);

		transform.position = originPos;
	}

	private void ToggleDragColliders(bool isEnabled)
	{
		foreach (Collider col in drag.colliders)
		{
			col.enabled = isEnabled;
		}
	}
}
