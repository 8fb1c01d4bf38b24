/*
 * Tells a tap from a drag on one item inside a swipe container. On touch it stores the world-space
 * start point through the PromotionCamera; on touch-and-release over this item it measures how far
 * the point moved and, under 0.1 world units, sends OnSwipeContainerItemClick to this object's
 * components. At Start it walks up the parents to find the nearest PromotionSwipeContainer,
 * registers with it, and remembers its local position and parent so TweenBack or PutBack can
 * restore them. The tweening flag blocks both restores while an iTween move is running.
 */
using UnityEngine;

//if you want to drag in a horizontal paged swipe container, you need the 
//PagedSwipeContainerItem.cs script. It just makes sure your image is on center stage (you can also tell it different things)

[RequireComponent (typeof (UnityInputDetectorBehaviour))]
public class PromotionSwipeContainerItem : MonoBehaviour
{
    private const float minDragDistance = 0.1f;
	private PromotionSwipeContainer container;
	private bool mouseHeld = false;
	
	
	//these need to be reset
	private Vector3 origPosition;
	private Transform origParent;
	private bool tweening = false;
	private bool swipeCanceledThisFrame = false;
	private bool releasedOnMeThisFrame = false;
	private Vector3 touchStartPosition;
	
	private PromotionCamera promotionCameraObj;
	private Camera promotionCamera;

	
	private void Start()
	{
		// The search starts at the parent, so a container on this same object is not found; the
		// first ancestor that has one wins.
		Transform search = this.gameObject.transform.parent;
		promotionCameraObj = UnityEngine.Object.FindObjectOfType(typeof(PromotionCamera)) as PromotionCamera;
		// Start assumes a PromotionCamera exists in the scene, since its result is used without a
		// null check.
		promotionCamera = promotionCameraObj.GetComponent<Camera>();
		while(search != null)
		{
			container = search.GetComponent<PromotionSwipeContainer>();
			if(container != null)
				break;
			search = search.parent;
		}
			
		if (container == null) 
		{
			Debug.LogError("Couldn't PagedSwipeContainer in parents");
		}
		else
		{
			origPosition = transform.localPosition;
			origParent = transform.parent;
			// Registers this object with the container, whose DispatchMessage calls include
			// OnSwipeCancel, handled below.
			container.AddEventListener (this.gameObject);
		}
		
		UnityInputDetectorBehaviour iDetector = GetComponent<UnityInputDetectorBehaviour>();
		iDetector.OnTouch += OnTouch;
        iDetector.OnTouchAndRelease += OnTouchAndRelease;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnTouchReleaseAnywhere;
		
	}
	
	private void OnDestroy()
	{
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnTouchReleaseAnywhere;
	}
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
        // Only finger 0 counts, so a second finger cannot overwrite the start point of the first.
        if (touch.fingerId > 0)
            return;
        touchStartPosition = promotionCamera.ScreenToWorldPoint(touch.position);
		mouseHeld = true;
	}
	
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
        if (touch.fingerId > 0)
            return;
		mouseHeld = false;
	}
	
	/// <summary>
	/// Parent is restored before the move because origPosition is local to origParent; time is the
	/// tween length in seconds.
	/// </summary>
	public void TweenBack(float time)
	{
		if(tweening)
			return;
		
		transform.parent = origParent;
		iTweenParams ip = new iTweenParams();
        ip.position = this.origPosition;
        ip.isLocal = true;
        ip.time = time;
        ip.easeType = iTween.EaseType.easeOutCubic;
        ip.onCompleteTarget = this.gameObject;
        // OnTweenBack clears tweening once iTween finishes, which unblocks TweenBack and PutBack.
        ip.onComplete = "OnTweenBack";
		tweening = true;
		
		iTween.MoveTo(this.gameObject, ip.ToHash());
		
	}
	
	private void OnTweenBack()
	{
		tweening = false;
	}
	
	public void PutBack()
	{
		if(tweening)
			return;
		
		transform.parent = origParent;
		transform.localPosition = origPosition;
		
	}
	
	private void OnSwipeCancel()
	{
		swipeCanceledThisFrame = true;
	}
	
	private void LateUpdate()	
	{
		if(swipeCanceledThisFrame && !tweening && releasedOnMeThisFrame)
		{
		}
	
		swipeCanceledThisFrame = false;
		releasedOnMeThisFrame = false;
	}
	
	private void OnTouchAndRelease(UnityInputDetectorTouch touch)
	{
        Camera touchCamera = Camera.main;
        if (promotionCamera != null)
        {
            touchCamera = promotionCamera;
        }
        
        Vector3 touchEndPosition = touchCamera.ScreenToWorldPoint(touch.position);
        // z is copied from the start point so only movement in the screen plane counts; e.g. a
        // start of (0,0) and an end of (0.05,0.05) give about 0.071, below 0.1, so it is a click.
        touchEndPosition.z = touchStartPosition.z;
        float distance = Vector3.Distance(touchStartPosition, touchEndPosition);
        Debug.Log("distance: " + distance);
        if (distance < minDragDistance)
        {
            SendMessage("OnSwipeContainerItemClick", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Debug.Log("cancel touch");
        }
			
	}
}
