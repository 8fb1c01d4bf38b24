/*
 * Wraps UnityInputDetectorBehaviour and sorts touches into clicks and holds. A touch starts a
 * timer that Update advances. A release on this object, or anywhere through the static release
 * event, stops it. Up to clickTime the release raises OnClickEvent; beyond that it raises
 * OnHoldReleaseEvent, and OnHoldEvent fires every frame past the threshold. Collision callbacks
 * and the collider's enabled flag are passed through as well.
 */
using UnityEngine;

public class BathRoomInputDetector : MonoBehaviour {
	public delegate void HoldHandler (float holdingTime);
	public delegate void HoldReleaseHandler (UnityInputDetectorTouch releaseTouch, float holdingTime);
	public delegate void CollisionHandler(Collision col);
	public event CollisionHandler OnCollisionEnterEvent;
	public event CollisionHandler OnCollisionExitEvent;
	public event UnityInputDetectorBehaviour.TouchHandler OnTouchEvent;
	public event UnityInputDetectorBehaviour.TouchHandler OnTouchReleaseEvent;
	public event UnityInputDetectorBehaviour.TouchHandler OnClickEvent;
	public event UnityInputDetectorBehaviour.TouchHandler OnMoveEvent;
	public event HoldHandler OnHoldEvent;
	public event HoldReleaseHandler OnHoldReleaseEvent;

    public Collider BodyCollider {
        get {
            return this.collider;
        }
    }

    public bool Enable {
        get {
            return this.collider.enabled;
        }
        set {
            this.collider.enabled = value;
        }
    }

    /// <summary>
    /// A rigidbody with gravity off and all motion frozen lets collision callbacks fire without the
    /// object being moved by physics.
    /// </summary>
    public void AddCollisionRigidbody() {
        Rigidbody r = gameObject.AddComponent<Rigidbody>();
        r.useGravity = false;
        r.constraints = RigidbodyConstraints.FreezeAll;
    }

    public void RemoveCollisionRigidbody() {
        Rigidbody r = gameObject.GetComponent<Rigidbody>();
        if (r != null) {
            GameObject.Destroy(r);
        }
    }

    private void Awake() {
		var detector = gameObject.GetComponent<UnityInputDetectorBehaviour>();
		if (detector == null) {
			detector = gameObject.AddComponent<UnityInputDetectorBehaviour>();
		}
		detector.OnTouch += OnTouch;
		detector.OnTouchMove += OnTouchMove;
		detector.OnTouchRelease += OnTouchRelease;
		// This is a static event, so OnDestroy must remove the handler or destroyed detectors stay
		// subscribed.
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnTouchReleaseAnywhere;
	}
	private void OnDestroy(){
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnTouchReleaseAnywhere;
	}

	private void OnTouch(UnityInputDetectorTouch touch){
		if (OnTouchEvent != null) {
			OnTouchEvent(touch);
		}
		isTouched = true;
	}

	private void OnTouchMove(UnityInputDetectorTouch touch){
		if (OnMoveEvent != null) {
			OnMoveEvent(touch);
		}
	}

	private void OnTouchRelease(UnityInputDetectorTouch touch){
		if (OnTouchReleaseEvent != null) {
			OnTouchReleaseEvent(touch);
		}
		// A release on this object can also arrive through the anywhere event; the isTouched guard
		// in HandleTouchReleased makes the second call do nothing.
		HandleTouchReleased (touch);

	}

	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch){
		HandleTouchReleased (touch);
	}

	private void HandleTouchReleased(UnityInputDetectorTouch touch){
		if (!isTouched) {
			return;
		}
		isTouched = false;
		// Held 0.25 s gives a click; 0.5 s gives a hold release reporting 0.5; exactly clickTime
		// still counts as a click.
		if (accHoldingTime <= clickTime) {
			// Is a click
			if(OnClickEvent != null){
				OnClickEvent(touch);
			}
		}else{
			if(OnHoldReleaseEvent != null){
				OnHoldReleaseEvent(touch, accHoldingTime);
			}
		}
		accHoldingTime = 0;
	}

	private void OnCollisionEnter(Collision col){
		if (OnCollisionEnterEvent != null) {
			OnCollisionEnterEvent(col);
		}
	}

	private void OnCollisionExit(Collision col){
		if (OnCollisionExitEvent != null) {
			OnCollisionExitEvent(col);
		}
	}

	private void Update(){
		if (isTouched) {
			accHoldingTime += Time.deltaTime;
			// Fires every frame past the threshold with the total time held so far.
			if(accHoldingTime > clickTime && OnHoldEvent != null){
				OnHoldEvent(accHoldingTime);
			}
		}
	}

	private bool isTouched;
	private float accHoldingTime;
	/// <summary>
	/// Seconds a touch may last and still count as a click.
	/// </summary>
	public float clickTime = 0.3f;
}
