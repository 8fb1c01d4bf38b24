using UnityEngine;

// need a DispatchingMonoBehaviour for sending messages to children
public class PromotionSwipeContainer: DispatchingMonoBehaviour
{

	/// <summary>
	/// Update has no case for Centering, so in that state the container does not move; only
	/// OnCenteringComplete leaves it.
	/// </summary>
	private enum State
	{
		InActive,
		Dragging,
		RollingOut,
		Centering,
		WaitingForDrag
	}
	
	public float distanceBeforeDrag = 0.1f; //drag distance in world coords
	public float deceleration = 1.5f;
	public bool isVertical = true;//vertical -> scroll on Y axis, else scroll on X Axis
	public float endZoneSpeedPerc = 0.25f;//if you are past the end of the scroll, should there be slop there: .25 is: a drag, which is 1/4 regular speed
	private float correction;
	public float endZoneRollBackEase = 0.2f;
	public float maxSpeed = 10f;
	[SerializeField]
	private Camera cameraToUse;
	public float minMoveDistance;

	
	/// <summary>
	/// Starts InActive; only a touch that hits this object's own collider moves it to
	/// WaitingForDrag.
	/// </summary>
	private State state = State.InActive;
	private float speed = 0f; //per sec
	private GameObject container;
	private Vector3 dragOffset;
	private Vector3 lastPosition;
	private Vector3 lastWorldMouse;
	
	private Vector3 screen;//keep track of the z position
	

	private void  Start()
	{
		container = transform.Find("contentcontainer").gameObject;
		
		if(cameraToUse == null)
		{
			cameraToUse = Camera.mainCamera;
		}
		
		UnityInputDetectorBehaviour.OnTouchAnywhere += OnTouchAnywhere;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnTouchReleaseAnywhere;
	}

	private void OnDestroy()
	{
		UnityInputDetectorBehaviour.OnTouchAnywhere -= OnTouchAnywhere;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnTouchReleaseAnywhere;
	}

	public Camera GetCameraToUse()
	{
		return cameraToUse != null ? cameraToUse : Camera.mainCamera;
	}
		
		
	// Update is called once per frame
	private void Update () 	
	{
		switch(state)		
		{
		
			case State.InActive:
				//dont do a thing
				
				break;
			
			
			case State.WaitingForDrag:
				
				Vector3 wMouse = GetWorldMouse();
				// lastWorldMouse holds the container position at touch time, so delta is how far
				// the container would move if it followed the finger.
				Vector3 delta = wMouse + dragOffset - lastWorldMouse;
				// The first move past minMoveDistance sends SwipeStarted once; after that the
				// state is Dragging and this check is not reached again.
				if(Mathf.Abs(delta.magnitude) > minMoveDistance)
				{
					DispatchMessage("SwipeStarted", this);
					state = State.Dragging;
				}
				
				break;
			
			case State.Dragging:
			
				wMouse = GetWorldMouse();
				// Keeping z equal to the container's z keeps the delta, and so the move, to the
				// swipe plane.
				wMouse.z = container.transform.position.z; //can only disagree in z
							
				delta = wMouse + dragOffset - lastWorldMouse;
				
				if(IsOutOfBounds())
				{
					// Past either end the drag is slowed: with endZoneSpeedPerc 0.25, a 1 unit
					// finger move shifts the container 0.25.
					delta = delta * endZoneSpeedPerc;
				}
				
				
				if(isVertical)
				{
					container.transform.position +=  new Vector3(0, delta.y, 0) ;
				}
				else
				{
					container.transform.position +=  new Vector3(delta.x, 0, 0) ;
				}
				// The unscaled finger target is stored, so next frame's delta only covers new
				// finger motion.
				lastWorldMouse = wMouse + dragOffset;

				MeasureSpeed();
				break;
			
			case State.RollingOut:
				correction = 0f;
			
				// The speed is chosen so one frame covers endZoneRollBackEase of the gap: a gap of
				// 2 with ease 0.2 moves 0.4 this frame, which pulls the content back smoothly.
				if(IsOutOfBounds(out correction))
				{
					speed = (correction / Time.deltaTime) * endZoneRollBackEase; //per sec
				}
				else
				{
					// Inside bounds the throw speed falls by deceleration units per second each
					// second and stops at zero without changing sign.
					speed = Mathf.MoveTowards(speed, 0f,  deceleration * Time.deltaTime);
				}
			
				// Update never leaves RollingOut; it ends only with a new touch, StopSwiping or
				// OnCenteringComplete.
				if(isVertical)
				{
					container.transform.position +=  new Vector3(0, (speed * Time.deltaTime), 0) ;
				}
				else
				{
					container.transform.position +=  new Vector3((speed * Time.deltaTime), 0, 0) ;
				}
				
				break;
		}
		
	}
	public bool IsSwiping()
	{
		return state == State.Dragging;
	}
	
	/// <summary>
	/// Even without doRollOut, content past an end still rolls back rather than freezing out of
	/// bounds.
	/// </summary>
	public void StopSwiping(bool doRollOut)
	{
		if(doRollOut)
		{
			state = State.RollingOut;
		}
		else if(IsOutOfBounds())
		{
			state = State.RollingOut;
		}
		else
		{
			state = State.InActive;
		}
	}
	
	private void OnTouchAnywhere(UnityInputDetectorTouch touch)
	{
		//make sure we should be responding to it
		Ray ray = cameraToUse.ScreenPointToRay(Input.mousePosition);
		// All hits are checked, not just the nearest, so items in front of this collider do not
		// block the swipe.
		RaycastHit[] hits = Physics.RaycastAll(ray);
		bool isHit = false;
		foreach(RaycastHit hit in hits)
		{
			if(hit.transform == this.transform)
			{	
				isHit = true;
			}
		}
		if(isHit)
		{
			// Stops any tween on the container so it does not fight the drag.
			iTween.Stop(container.gameObject);
			Vector3 wMouse = cameraToUse.ScreenToWorldPoint(Input.mousePosition);
			wMouse.z = container.transform.position.z;
			// The offset keeps the grab point under the finger, so the container does not jump to
			// the touch position.
			dragOffset = container.transform.position - wMouse;
			
			lastWorldMouse = wMouse + dragOffset;
			lastPosition = container.transform.position;
			
			//we dont start sliding until we're past a certain drag distance
			state = State.WaitingForDrag;
		}
		
	}
	
	private void  OnCenteringUpdate()	
	{
	}
	
	private void OnCenteringComplete()	
	{
		state = State.InActive;
	}

	/// <summary>
	/// A release before the drag threshold also rolls out, so out-of-bounds content is pulled back,
	/// and listeners get OnSwipeCancel.
	/// </summary>
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		if(state == State.Dragging)
		{
			state = State.RollingOut;
			DispatchMessage("SwipeEnded", this);
		}
		else if(state == State.WaitingForDrag)
		{
			state = State.RollingOut;//call tween back
			
			DispatchMessage("OnSwipeCancel", this);
		}
		
	}

	private bool IsOutOfBounds()	
	{
		float correction = 0f;
		return IsOutOfBounds(out correction); 
	}
		
	
	//are you too far gone
	private bool IsOutOfBounds(out float correction)	
	{
		//we cant use the collider bounds because you wont get the same measurements when OUT of bounds vs in bounds!!

		
		Bounds myBounds = collider.bounds;
		Bounds childBounds = container.collider.bounds;
		
		bool isOOB = false;
		if(isVertical)
		{
			if(childBounds.min.y > myBounds.min.y)
			{
				isOOB = true;
				correction = myBounds.min.y - childBounds.min.y;
			}
			else if(childBounds.max.y < myBounds.max.y)
			{
				isOOB = true;
				correction = myBounds.max.y - childBounds.max.y;//pos
			}
			else
			{
				correction = 0f;
			}
		}
		else//if we arent veritcal, we must be horizontal
		{
			if(childBounds.min.x > myBounds.min.x)
			{
				isOOB = true;
				correction = myBounds.min.x - childBounds.min.x;
			}
			else if(childBounds.max.x < myBounds.max.x)
			{
				isOOB = true;
				correction = myBounds.max.x - childBounds.max.x;
			}
			else
			{
				correction = 0f;
			}
			
		}
		return isOOB;
		
	}	
	
	
	/// <summary>
	/// Speed comes from how far the container actually moved last frame, including end-zone
	/// slowing, and is clamped so a throw starts RollingOut at no more than maxSpeed.
	/// </summary>
	private void MeasureSpeed()
	{
		Vector3 delta = (container.transform.position - lastPosition);
		if(isVertical)
		{
			speed = (delta.y / Time.deltaTime);
		}
		else
		{
			speed = (delta.x / Time.deltaTime);
		}
		
		CheckMaxSpeed();
		
		lastPosition = container.transform.position;
	}
	
	//make sure when you throw it that it doesnt go to fast
	private void CheckMaxSpeed()
	{
		if(speed > maxSpeed)
		{
			speed = maxSpeed;
		}
		else if(speed < -maxSpeed)
		{
			speed = -maxSpeed;
		}
	}

	
	/// <summary>
	/// Outside the editor this reads the first touch, so it needs at least one active touch.
	/// </summary>
	private Vector3 GetWorldMouse()
	{
    	Vector3 worldMouse = new Vector3();
		Vector3 mousePosition = (Application.isEditor) ? Input.mousePosition : (Vector3)Input.touches[0].position;

        if(cameraToUse.isOrthoGraphic)
        {
			worldMouse = cameraToUse.ScreenToWorldPoint(mousePosition);
        }
        else
		{ // perspective
			// With a perspective camera the finger is projected at this object's screen depth, so
			// the world point lies in its plane.
			screen = cameraToUse.WorldToScreenPoint(transform.position);
			worldMouse = cameraToUse.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, screen.z));
        }
		worldMouse.z = container.transform.position.z;
		return worldMouse;
	}
		
	
}
