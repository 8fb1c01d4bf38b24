/*
 * Moves one sprinkle bottle by LeanTween between the drawer, a ready pose moveOutHeight above it,
 * and sprinklePosition over the ice cream. It raises events when it arrives over the ice cream,
 * when it shakes, and when it is back in the drawer. The collider turns on when the rise out ends
 * and off in OnStart and MoveIn, so only a raised bottle takes taps. isInPosition, true only after
 * arriving at sprinklePosition, decides whether a tap moves or shakes it.
 */
using UnityEngine;

// A sprinkle bottle in the ice-cream drawer (FoodRoomIceCreamDrawer).
// It rises out of the drawer when the drawer opens; a tap brings it over the ice cream,
// each further tap shakes sprinkles out of it.
public class FoodRoomSprinkleBottle : MonoBehaviour
{
	public delegate void SprinkleBottleEventHandler(FoodRoomSprinkleBottle bottle);
	public event SprinkleBottleEventHandler OnBottleMoveToPosition;
	public event SprinkleBottleEventHandler OnBottleShake;
	public event SprinkleBottleEventHandler OnBottleReturnToDrawer;

	[SerializeField]
	private Transform sprinklePosition;
	[SerializeField]
	private Transform bottleNeck;
	[SerializeField]
	private GameObject sprinklePrefab;
	[SerializeField]
	private int sprinklesPerShake = 5;
	[SerializeField]
	private float moveOutHeight = 0.1f;

	private Vector3 inDrawerPosition;
	private Quaternion inDrawerRotation;
	private bool isInPosition;

	void Start()
	{
		// The local pose at Start is the in-drawer pose that OnStart and MoveIn return to.
		inDrawerPosition = transform.localPosition;
		inDrawerRotation = transform.localRotation;
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
		collider.enabled = false;
	}

	public void OnStart()
	{
		LeanTween.cancel(gameObject);
		transform.localPosition = inDrawerPosition;
		transform.localRotation = inDrawerRotation;
		isInPosition = false;
		collider.enabled = false;
	}

	public void MoveOut()
	{
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "OnMovedOut";
		param.onCompleteTarget = gameObject;
		// LeanTween calls OnMovedOut by name on this GameObject when the one-second rise ends.
		LeanTween.moveLocal(gameObject, GetReadyPosition(), 1f, param.ToHash());
	}

	private void OnMovedOut()
	{
		collider.enabled = true;
	}

	public void MoveIn()
	{
		collider.enabled = false;
		isInPosition = false;
		LeanTween.cancel(gameObject);
		LeanTween.rotateLocal(gameObject, inDrawerRotation.eulerAngles, 0.5f, new LeanTweenParams().ToHash());
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "OnMovedIn";
		param.onCompleteTarget = gameObject;
		LeanTween.moveLocal(gameObject, inDrawerPosition, 0.5f, param.ToHash());
	}

	private void OnMovedIn()
	{
		if (OnBottleReturnToDrawer != null)
		{
			OnBottleReturnToDrawer(this);
		}
	}

	/// <summary>
	/// Unlike MoveIn, this leaves the collider on and fires no event, so the bottle can be tapped
	/// again.
	/// </summary>
	public void MoveBackToReadyPosition()
	{
		isInPosition = false;
		LeanTween.cancel(gameObject);
		LeanTween.rotateLocal(gameObject, inDrawerRotation.eulerAngles, 0.5f, new LeanTweenParams().ToHash());
		LeanTween.moveLocal(gameObject, GetReadyPosition(), 0.5f);
	}

	private Vector3 GetReadyPosition()
	{
		// With moveOutHeight 0.1, a bottle at local (0, 0, 0) is ready at (0, 0.1, 0).
		return inDrawerPosition + Vector3.up * moveOutHeight;
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		// A tap during the move still finds isInPosition false and restarts the move.
		if (isInPosition)
		{
			Shake();
		}
		else
		{
			MoveToSprinklePosition();
		}
	}

	private void MoveToSprinklePosition()
	{
		LeanTween.cancel(gameObject);
		LeanTween.rotate(gameObject, sprinklePosition.rotation.eulerAngles, 0.5f);
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "OnMovedToSprinklePosition";
		param.onCompleteTarget = gameObject;
		LeanTween.move(gameObject, sprinklePosition.position, 0.5f, param.ToHash());
	}

	private void OnMovedToSprinklePosition()
	{
		isInPosition = true;
		if (OnBottleMoveToPosition != null)
		{
			OnBottleMoveToPosition(this);
		}
	}

	private void Shake()
	{
		for (int i = 0; i < sprinklesPerShake; i++)
		{
			// Each sprinkle lands within 0.01 of the neck sideways; the default of 5 makes five
			// per tap.
			Vector3 offset = new Vector3(Random.Range(-0.01f, 0.01f), 0, Random.Range(-0.01f, 0.01f));
			Instantiate(sprinklePrefab, bottleNeck.position + offset, Quaternion.identity);
		}
		if (OnBottleShake != null)
		{
			OnBottleShake(this);
		}
	}
}
