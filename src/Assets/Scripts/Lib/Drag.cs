using System.Collections.Generic;
using UnityEngine;

// Moves the object under a finger. The object goes where the finger's ray meets one of the enabled
// drag colliders (planes on the DragCollider layer); with none hit it keeps its distance to the camera.
// With autoStartAndStop, a touch on the object's own UnityInputDetectorBehaviour starts the drag
// and releasing that finger stops it.
public class Drag : MonoBehaviour {
	public delegate void DragHandler(Drag drag);

	public event DragHandler OnDragStart;
	public event DragHandler OnDrag;
	public event DragHandler OnDragEnd;

	public List<Collider> colliders = new List<Collider>();

	public bool autoStartAndStop = true;

	private bool isDragging;
	private int fingerId;
	private Camera dragCamera;
	private float cameraDistance;

	private void Start() {
		UnityInputDetectorBehaviour inputDetector = GetComponent<UnityInputDetectorBehaviour>();
		if (inputDetector != null) {
			inputDetector.OnTouch += HandleOnTouch;
		}
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += HandleOnTouchReleaseAnywhere;
	}

	private void OnDestroy() {
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= HandleOnTouchReleaseAnywhere;
	}

	private void HandleOnTouch(UnityInputDetectorTouch touch) {
		if (autoStartAndStop && enabled && !isDragging) {
			StartDragging(touch.fingerId, touch.camera);
		}
	}

	private void HandleOnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {
		if (autoStartAndStop && isDragging && touch.fingerId == fingerId) {
			StopDragging();
		}
	}

	public void StartDragging(int fingerId, Camera camera) {
		this.fingerId = fingerId;
		dragCamera = camera;
		cameraDistance = camera.WorldToScreenPoint(transform.position).z;
		isDragging = true;
		RaiseEvent(OnDragStart);
	}

	// the drag goes on through another camera; where no drag collider is hit, the object is kept at that distance from it
	public void SwitchCamera(Camera camera, float distance) {
		dragCamera = camera;
		cameraDistance = distance;
	}

	public void StopDragging() {
		if (isDragging) {
			isDragging = false;
			RaiseEvent(OnDragEnd);
		}
	}

	private void Update() {
		if (!isDragging) {
			return;
		}
		foreach (Touch touch in Input.touches) {
			if (touch.fingerId == fingerId) {
				Vector3 position = GetDragPosition(touch.position);
				if (position != transform.position) {
					transform.position = position;
					RaiseEvent(OnDrag);
				}
			}
		}
	}

	private Vector3 GetDragPosition(Vector2 screenPosition) {
		Ray ray = dragCamera.ScreenPointToRay(screenPosition);
		RaycastHit hit;
		float nearest = float.MaxValue;
		Vector3 position = dragCamera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, cameraDistance));
		foreach (Collider dragCollider in colliders) {
			if (dragCollider.enabled && dragCollider.Raycast(ray, out hit, 1000f) && hit.distance < nearest) {
				nearest = hit.distance;
				position = hit.point;
			}
		}
		return position;
	}

	private void RaiseEvent(DragHandler handler) {
		if (handler != null) {
			handler(this);
		}
	}
}
