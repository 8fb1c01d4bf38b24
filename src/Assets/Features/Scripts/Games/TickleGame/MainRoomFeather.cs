/*
 * Controls the dock feather. Releasing it from the dock raises OnFeatherReleased, and
 * MoveIntoPlace tweens it to target before raising OnFeatherReady. Touches in the scene then drag
 * it, while Update casts a ray through tickleBone into the tickle area each frame. Tickle-area
 * hits become weak-point enter and exit events, and stillness or leaving the area raises
 * OnFeatherStopped. The drag events tell listeners when to look at the feather or stop looking.
 * GoBack and FlyBackToDock both go through Reset, which restores the dock subscriptions and drops
 * the scene ones so the cycle can repeat.
 */
using UnityEngine;
using System;

public class MainRoomFeather : MonoBehaviour
{
	public delegate void MainRoomFeatherDragHandler (MainRoomFeather feather);
	
	[SerializeField]
	private DockItem				dockItem;
	
	[SerializeField]
	private Transform				target;
	
	[SerializeField]
	private Collider 				dragCollider;
	
	[SerializeField]
	private Transform				tickleBone;
	
	[SerializeField]
	private Transform				rotateCenter;
	
	/// <summary>
	/// Negative, so LateUpdate keeps the rotation centre 0.5 above the feather.
	/// </summary>
	private float 					rotateCenterYDistance = -0.5f;
	
	private Animation 				animation;
	
	private MainRoomFeatherTickleArea 	tickleArea;
	
	private Drag 					drag;
	
	private bool 					isDragging;
	
	private bool					isInWeakPoint;
	
	private Quaternion				originLocalRotation;
	
	private Vector3 				previousPosition;
	
	private float 					touchZeroPositionCount;
	
	/// <summary>
	/// Seconds of stillness while dragging before the feather is stopped.
	/// </summary>
	private float					maxZeroCount = 0.5f;
	
	private bool 					startCheck;
	
	private KeepInSquareAreaNoFixedUpdate keepManager;
	
	public event MainRoomFeatherEventHandler OnFeatherReleased;
	public event MainRoomFeatherEventHandler OnFeatherReady;
	public event MainRoomFeatherEventHandler OnFeatherEnterWeakPoint;
	public event MainRoomFeatherEventHandler OnFeatherExitWeakPoint;
	public event MainRoomFeatherEventHandler OnFeatherReleasedInTheScene;
	public event MainRoomFeatherEventHandler OnFeatherStopped;
	
	public event MainRoomFeatherDragHandler LookAtFeather;
	public event MainRoomFeatherDragHandler StopLookAtFeather;
	public event MainRoomFeatherDragHandler StopDragFeather;
	
	public 	delegate void MainRoomFeatherEventHandler ();
	
	void Start ()
	{
		dockItem.OnItemStartDrag 	+= OnDraggedFromDock;
		dockItem.OnItemReleased 	+= OnReleasedFromDock;
		drag = dockItem.GetComponent<Drag>();
		keepManager = dockItem.GetComponent<KeepInSquareAreaNoFixedUpdate>();
		
		animation = GetComponentInChildren<Animation>();
		
		isInWeakPoint = false;
		originLocalRotation = transform.localRotation;
	}
	
	void Update ()
	{
		if (isDragging)
		{
			Vector2 translation = transform.position - previousPosition;
			if (Input.touchCount > 0)
			{
				// While a touch exists, its screen delta replaces the world-space change since the
				// last LateUpdate.
				translation = Input.touches[0].deltaPosition;
			}
			
			// Any movement resets the stillness timer and enables the area check; after more than
			// maxZeroCount (0.5) seconds without movement, the feather stops and checking pauses
			// until it moves again.
			if (translation.magnitude > 0.01f)
			{
				touchZeroPositionCount = 0f;
				startCheck = true;
			}
			else
			{
				touchZeroPositionCount += Time.deltaTime;
				
				if (touchZeroPositionCount > maxZeroCount)
				{
					stopFeather();
					startCheck = false;
				}
			}
			
			if (startCheck)
			{
				CheckTickleArea();
			}
		}
	}
	
	void LateUpdate ()
	{
		if (isDragging)
		{
			Vector3 lookAt = rotateCenter.position;
			
			// A feather at y 1.0 puts the centre at y 1.5; the look point keeps the centre's x and
			// the feather's z, which tilts the feather toward it.
			lookAt.y = transform.position.y - rotateCenterYDistance;
			
			rotateCenter.position = lookAt;
			
			lookAt.z = transform.position.z;
			
			transform.LookAt(lookAt, Vector3.forward);
			
			// Recorded after this frame's movement so Update can measure the next frame's
			// translation.
			previousPosition = transform.position;
		}
	}
	
	void OnDraggedFromDock ()
	{
		// Both dock handlers remove themselves after firing once; Reset subscribes them again.
		dockItem.OnItemStartDrag -= OnDraggedFromDock;
		if (keepManager != null)
		{
			keepManager.enabled = true;
		}
	}
	
	void OnReleasedFromDock ()
	{
		dockItem.OnItemReleased -= OnReleasedFromDock;
		if (keepManager != null)
		{
			keepManager.enabled = false;
		}
		OnFeatherEvent(OnFeatherReleased);
	}
	
	public void MoveIntoPlace ()
	{
		// The dock item's collider stays off during the flight and is turned back on in OnReady,
		// so the item cannot be grabbed mid-tween.
		dockItem.GetComponentInChildren<Collider>().enabled = false;
		FlyToPosition();
		SetupInSceneEvents();
	}
	
	void SetupInSceneEvents ()
	{
		tickleArea.OnHitTickleArea += OnTickleAreaEvent;
		
		UnityInputDetectorBehaviour inputDetector = dockItem.inputDetector;
		inputDetector.OnTouch += OnTouchedInTheScene;
	}
	
	void OnTouchedInTheScene (UnityInputDetectorTouch touch)
	{
		dragCollider.enabled = true;
		isDragging = true;
		
		touchZeroPositionCount = 0f;
		
		drag.StartDragging(touch.fingerId, touch.camera);
		
		OnFeatherDragEvent(LookAtFeather);
		
		// This is a static event, so the handler is removed on release and in Reset to avoid
		// leaving stale handlers behind.
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnReleasedInTheScene;
	}
	
	void OnReleasedInTheScene (UnityInputDetectorTouch touch)
	{
		animation.Stop();
		drag.StopDragging();
		isDragging = false;
		
		OnFeatherEvent(OnFeatherReleasedInTheScene);
		// A release inside the weak point also reports the exit, so listeners do not stay in
		// weak-point mode.
		if (isInWeakPoint)
		{
			isInWeakPoint = false;
			OnFeatherEvent(OnFeatherExitWeakPoint);
		}
		
		dragCollider.enabled = false;
		
		OnFeatherDragEvent(StopLookAtFeather);
		OnFeatherDragEvent(StopDragFeather);
		
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnReleasedInTheScene;
	}
	
	void OnReady ()
	{
		dockItem.GetComponentInChildren<Collider>().enabled = true;
		OnFeatherEvent(OnFeatherReady);
		AddDragCollider();
	}
	
	void FlyToPosition ()
	{
		LeanTweenParams param = new LeanTweenParams();
		// LeanTween calls OnReady by name on this object when the 1-second move ends.
		param.onComplete = "OnReady";
		param.onCompleteTarget = gameObject;
		
		LeanTween.move(dockItem.gameObject, target.position, 1f, param.ToHash());
		
		LeanTween.rotate(dockItem.gameObject, target.rotation.eulerAngles, 1f);
	}
	
	void AddDragCollider ()
	{
		// Checked so repeated OnReady calls do not add the collider twice; Reset removes it.
		if (!drag.colliders.Contains(dragCollider))
		{
			drag.colliders.Add(dragCollider);
		}
	}
	
	void OnFeatherEvent (MainRoomFeatherEventHandler eventHandler)
	{
		if(eventHandler != null)
		{
			eventHandler();
		}
	}
	
	void OnFeatherDragEvent (MainRoomFeatherDragHandler eventHandler)
	{
		if (eventHandler != null)
		{
			eventHandler(this);
		}
	}
	
	public void SetTickleArea (MainRoomFeatherTickleArea tickleArea)
	{
		this.tickleArea = tickleArea;
	}
	
	void OnTickleAreaEvent (TickleAreaType areaType)
	{
		if (isInWeakPoint && areaType != TickleAreaType.WeakPoint)
		{
			// Leaving the weak point is delayed by 0.6 seconds, and a weak-point hit within that
			// window cancels the exit, so brief misses do not toggle the state.
			Invoke("FeatherExitWeakPoint", 0.6f);
		}
		
		if (areaType == TickleAreaType.WeakPoint)
		{
            if (!isInWeakPoint)
            {
			    isInWeakPoint = true;
			    OnFeatherEvent(OnFeatherEnterWeakPoint);
            }
			CancelInvoke("FeatherExitWeakPoint");
		}
	}
	
	void FeatherExitWeakPoint ()
	{
		isInWeakPoint = false;
		OnFeatherEvent(OnFeatherExitWeakPoint);
	}
	
	void CheckTickleArea ()
	{
		// Projecting the bone to the screen and back gives a ray from the main camera through the
		// bone, as if the player touched that point.
		Vector3 screenPosition = Camera.main.WorldToScreenPoint(tickleBone.position);
		
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		
		if (tickleArea.IsInArea(ray))
		{
			// Checked so the brush crossfade is not restarted every frame.
			if (!animation.IsPlaying("featherBrush"))
			{
				animation.CrossFade("featherBrush");
			}
			OnFeatherDragEvent(StopLookAtFeather);
		}
		else
		{
			OnFeatherDragEvent(LookAtFeather);
			stopFeather();
		}
	}
	
	void stopFeather ()
	{
		isInWeakPoint = false;
		
		animation.CrossFade("featherIdle");
		
		OnFeatherEvent(OnFeatherStopped);
	}
	
	public void OnEnterWeakPoint ()
	{
		isInWeakPoint = true;
		animation.CrossFade("featherBrush");
	}
	
	public void OnExitWeakPoint ()
	{
		isInWeakPoint = false;
	}
	
	public void GoBack ()
	{
		Reset();
		
		// Stops any move or rotate tween still running on the dock item before the feather
		// shrinks.
		LeanTween.cancel(dockItem.gameObject);
		
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "OnScaleInFinish";
		
		// Shrinks over 0.3 seconds; OnScaleInFinish then restores scale and rotation and respawns
		// the dock item.
		LeanTween.scale(gameObject, Vector3.zero, 0.3f, param.ToHash());
	}
	
	void OnScaleInFinish ()
	{
		transform.localScale = Vector3.one;
		dockItem.Respawn();
		transform.localRotation = originLocalRotation;
	}
	
	void Reset ()
	{
		// FlyBackToDock subscribes this handler, so it runs once for each return to the dock.
		dockItem.OnItemBack 		-= Reset;
		
		animation.Play("featherIdle");
		
		isDragging = false;
		
		isInWeakPoint = false;
		
		dragCollider.enabled = false;
		
		dockItem.OnItemReleased 	+= OnReleasedFromDock;
		dockItem.OnItemStartDrag 	+= OnDraggedFromDock;
		
		UnityInputDetectorBehaviour inputDetector = dockItem.inputDetector;
		inputDetector.OnTouch 		-= OnTouchedInTheScene;
		
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere 		-= OnReleasedInTheScene;
		
		drag.colliders.Remove(dragCollider);
		tickleArea.OnHitTickleArea 	-= OnTickleAreaEvent;
	}
	
	public void FlyBackToDock ()
	{
		dockItem.FlyBackToDock();
		dockItem.OnItemBack 		+= Reset;
	}
}
