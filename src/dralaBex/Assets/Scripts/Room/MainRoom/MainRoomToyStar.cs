/*
 * Lets the player drag the star toy onto the pet in bed. A touch starts a manual drag, and the
 * next release anywhere ends it and raycasts from the pointer. A hit on the pet's bed collider
 * parents the toy to the bed spot, tweens it into place and raises OnToyInBed. A miss tweens the
 * dragged object back. KickOffBed and OnHitFloor later play the fall and restore the toy's
 * original parent and pose.
 */
using UnityEngine;

public class MainRoomToyStar : MonoBehaviour
{
	public delegate void MainRoomToyStarEventHandler();
	
	public event MainRoomToyStarEventHandler OnToyInBed;
	
	[SerializeField]
	private Transform onBedPosition;
	[SerializeField]
	private Collider petOnBedCollider;
	[SerializeField]
	private Collider bedInputCollider;
	[SerializeField]
	private Collider groundCollider;
	
	[SerializeField]
	private UnityInputDetectorBehaviour inputDetector;

	private Drag drag;
	
	private Vector3 originPosition;
	private Quaternion originRotation;
	private Transform originParent;
	private Vector3 originLocalPosition;
	private Quaternion originLocalRotation;
	
	private void Start ()
	{
		inputDetector.OnTouch += StartDrag;
		drag = inputDetector.GetComponent<Drag>();
		drag.autoStartAndStop = false;
		DisableDrag();
		
		// The detector's world pose is where MoveBack returns the dragged object; the star's local
		// pose under its original parent is what OnHitFloor restores.
		originPosition = inputDetector.transform.position;
		originRotation = inputDetector.transform.rotation;
		originParent = transform.parent;
		
		originLocalPosition = transform.localPosition;
		originLocalRotation = transform.localRotation;
	}
	
	private void Update ()
	{
	}
	
	private void OnDestroy ()
	{
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= StopDrag;
	}
	
	public void EnableDrag ()
	{
		ToggleDrag(true);
	}
	
	public void DisableDrag ()
	{
		ToggleDrag(false);
	}
	
	private void ToggleDrag (bool enabled)
	{
		inputDetector.enabled = enabled;
	}
	
	private void StartDrag(UnityInputDetectorTouch touch)
	{
		ToggleDragCollider(true);
		drag.StartDragging(touch.fingerId, touch.camera);
		
		// Stops a MoveBack tween still running from an earlier drop.
		LeanTween.cancel(inputDetector.gameObject);	
			
		RoomActivityController.GetController().GetSoundManager().PlayOneShot("startoy", 0.6f);
		
        // Added per drag and removed in StopDrag, so each drag ends on the next release anywhere.
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += StopDrag;
	}
	
	private void StopDrag(UnityInputDetectorTouch touch)
	{
		drag.StopDragging();
		ToggleDragCollider(false);
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= StopDrag;
        
		if (CheckHitPet())
		{
			MoveToBed();
		}
		else
		{
			MoveBack();
		}
	}
	
	private void ToggleDragCollider (bool enabled)
	{
		foreach (Collider collider in drag.colliders)
		{
			collider.enabled = enabled;	
		}
	}
	
	private bool CheckHitPet ()
	{
		Vector3 touchPos = Vector3.zero;
		if (Application.isEditor)
		{
			touchPos = Input.mousePosition;
		}
		else if (Input.touchCount > 0)
		{
			touchPos = Input.GetTouch(0).position;	
		}
		
		Ray ray = Camera.main.ScreenPointToRay(touchPos);	
		
		bool hitTarget = false;
		// Every collider along the ray counts, so the pet's bed collider registers even behind
		// other objects.
		RaycastHit[] hits = Physics.RaycastAll(ray, float.PositiveInfinity);
		foreach (RaycastHit hit in hits)
		{
			if (hit.collider == petOnBedCollider)
			{
				hitTarget = true;
				break;
			}
		}
		return hitTarget;
	}
	
	private void MoveToBed ()
	{
		DisableDrag();
		
		transform.parent = onBedPosition;
	
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "BeHuged";
		// Both tweens carry BeHuged as their completion callback, so it can run twice; the
		// IsPlaying check keeps the second call from restarting the clip.
		LeanTween.moveLocal(gameObject, Vector3.zero, 0.5f, param.ToHash());
		LeanTween.rotateLocal(gameObject, Vector3.zero, 0.3f, param.ToHash());
	
		OnEvent(OnToyInBed);

		// The input detector snaps back to its start pose while the star itself stays parented on
		// the bed.
		inputDetector.transform.position = originPosition;
		inputDetector.transform.rotation = originRotation;
	}

    private void OnEvent(MainRoomToyStarEventHandler eventHandler)
    {
		if (eventHandler != null)
		{
			eventHandler();
		}		
    }
	
	private void BeHuged ()
	{
		if (!animation.IsPlaying("hugToy"))
		{
			animation.Play("hugToy");
		}
	}
	
	private void MoveBack ()
	{
		LeanTweenParams param = new LeanTweenParams();
		param.onComplete = "OnMoveBack";
		param.onCompleteTarget = gameObject;
		LeanTween.move(inputDetector.gameObject, originPosition, 0.5f, param.ToHash());
		LeanTween.rotate(inputDetector.gameObject, originRotation.eulerAngles, 0.5f);
	}
	
	private void OnMoveBack ()
	{
		
	}
	
	public void KickOffBed ()
	{
		animation.Play("starUptoFloor");
	}
	
	public void OnHitFloor ()
	{
		transform.parent = originParent;
		transform.localPosition = originLocalPosition;
		transform.localRotation = originLocalRotation;
		animation.Play("starIdle");
		
	}
	
	private void PlayHitGroundSound1 ()
	{
        RoomActivityController.GetController().GetSoundManager().PlayOneShot("startoyfall", 0.6f);
	}
	
	private void PlayHitGroundSound2 ()
	{
        RoomActivityController.GetController().GetSoundManager().PlayOneShot("startoyfall", 0.3f);
	}
}
