/*
 * Slides a drawer of sprinkle bottles open when an ice cream is made and closed when bottles
 * return. OnActivityStart must run first, since it collects the bottles that Open,
 * ReturnAllBottles and DisableAllBottleColliders iterate. Bottle events are subscribed when the
 * opening tween completes and dropped as each bottle returns; the drawer's own events relay bottle
 * arrival and shaking.
 */
using UnityEngine;

public class FoodRoomIceCreamDrawer : MonoBehaviour
{
	public delegate void SprinkleBottleDrawerEventHandler ();
	public event SprinkleBottleDrawerEventHandler OnBottleMoveToPosition;
	public event SprinkleBottleDrawerEventHandler OnBottleShake;

	[SerializeField]
	private Transform	openPosition;
	[SerializeField]
	private Transform	closePosition;

	private FoodRoomSprinkleBottle[]	bottles;
	private FoodRoomSprinkleBottle curBottle;
	private bool	isOpen = false;

	void Start()
	{
		transform.position = closePosition.position;	
	}

	void Update()
	{
	}

	public void OnActivityStart()
	{
		bottles = GetComponentsInChildren<FoodRoomSprinkleBottle>();
		foreach(FoodRoomSprinkleBottle	bottle	in	bottles)  {
			bottle.OnStart();
		}
	}

	public void OnIceCreamMade()
	{
		Open();
		RoomActivityController.GetController().GetSoundManager().PlayOneShot("draweropen", 0.5f);
		isOpen = true;
	}

	public void OnIceCreamDrag()
	{
		if(curBottle != null)
		{
			curBottle.MoveBackToReadyPosition();
			curBottle = null;
		}
	}

	private void OnDrawerOpen()
	{
		foreach(FoodRoomSprinkleBottle	bottle	in	bottles)  {
			bottle.OnBottleMoveToPosition += OnBottleReady;
			bottle.OnBottleShake += OnBottleShaked;
		}
	}

	/// <summary>
	/// Keeps at most one bottle in position: a different arriving bottle sends the current one
	/// back.
	/// </summary>
	private void OnBottleReady(FoodRoomSprinkleBottle bottle)
	{
		if(curBottle != null && curBottle != bottle)
		{
			curBottle.MoveBackToReadyPosition();	
		}
		curBottle = bottle;
		if(OnBottleMoveToPosition != null)
		{
			OnBottleMoveToPosition();
		}
		
	}

	private void OnBottleShaked(FoodRoomSprinkleBottle bottle)
	{
		if(OnBottleShake != null)
		{
			OnBottleShake();
		}
	}

	public void ReturnAllBottles()
	{
		if(isOpen)
		{
			foreach(FoodRoomSprinkleBottle	bottle	in	bottles)  {
				bottle.OnBottleReturnToDrawer += OnBottleReturned;
				bottle.MoveIn();
			}
		}
	}

	public void DisableAllBottleColliders()
	{
		foreach(FoodRoomSprinkleBottle	bottle	in	bottles)  {
			bottle.collider.enabled = false;
		}
	}

	/// <summary>
	/// The first returning bottle closes the drawer and clears isOpen, so later returns only
	/// unsubscribe.
	/// </summary>
	private void OnBottleReturned(FoodRoomSprinkleBottle bottle)
	{
		bool wasOpen = isOpen;
		isOpen = false;
		bottle.OnBottleReturnToDrawer -= OnBottleReturned;
		bottle.OnBottleMoveToPosition -= OnBottleReady;
		bottle.OnBottleShake -= OnBottleShaked;
		if(wasOpen)
		{
			Close();
			RoomActivityController.GetController().GetSoundManager().Play("drawerclose", 0.4f, false);
		}
	}

	private void Open()
	{
		foreach(FoodRoomSprinkleBottle	bottle	in	bottles)  {
			bottle.MoveOut();
		}
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "OnDrawerOpen";
		LeanTween.move(gameObject, openPosition.position, 1, param.ToHash());
	}

	private void Close()
	{
		// Cancels any running drawer tween so an unfinished open does not override the close.
		LeanTween.cancel(gameObject);
		LeanTween.move(gameObject, closePosition.position, 1);
	}
}
