using UnityEngine;

// This class handles the drag action on the target and converts it to rotation.
public class PlayRoomDragRotate : MonoBehaviour {
	/// <summary>
	/// Caps each move event at 40 degrees, so a jump in touch position cannot spin the target far
	/// in one step.
	/// </summary>
	private const float maxAnglePerDrag = 40.0f;
	// Handler on finished rotating
	public delegate void PlayRoomDragRotateHandler(); 
	// Rotating finished event
	public event PlayRoomDragRotateHandler onRotateComplete; 

	// Rotation direction
	public enum RotateDirection {
		Clockwise, 
		AntiClockWise, 
		}

	// Target which is affected by this ability.
	[SerializeField] private Transform rotateTarget;
	// Rotation direction
	[SerializeField] private RotateDirection rotateDirection;
	// Rotate angle
	[SerializeField] private float angleToRotate = 180.0f;

	// GameObject which is used to calcuate the rotate angle of object
	private GameObject gameObjectToCalculateRotate;
	// Abililty to handle drag.
	private bool startRotating = false;
	// Drag start position in ball's local space
	private Vector3 dragStartPosInLocal;
	// How much the object has rotated
	private float accAngleRotated;
	// Target's local rotation. This param is used to reset target's rotation because physics will affect
	// the local rotation of ball.
	private Quaternion targetLocalRotation;
	// Input detector which is used to detect touch move
	private UnityInputDetectorBehaviour input;
	// The direction of game object which used
	private Vector3 forwardDirection = -Vector3.up;

	// Use this for initialization
	void Awake () {
		if (rotateTarget == null) {
			rotateTarget = 	transform;
		}

		// Get gameobject to caculate rotate
		gameObjectToCalculateRotate = new GameObject("GameObjectToCaculateRotate");
		// The helper is a sibling of the target. StartDrag copies the target's pose onto it, so
		// touches are measured in the target's frame as it was at drag start, whatever the target
		// does afterwards.
		gameObjectToCalculateRotate.transform.parent = rotateTarget.parent;

		// Setup input detector
		input = gameObject.GetComponent<UnityInputDetectorBehaviour>();
		// Reuse an existing detector rather than adding a second one.
		if (input == null) {
			input = gameObject.AddComponent<UnityInputDetectorBehaviour>();
		}
		input.detectMove = true;
		input.OnTouch += OnDragStart;
		input.OnTouchMove += OnDrag;
	}
	
	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// This runs after Update each frame and puts back the saved rotation, undoing any turn that
    /// physics applied between drag events.
    /// </summary>
    void LateUpdate () {
		if (startRotating) {
			// Since the ball has collider on it, the genral direction of ball will affect rotation direction of ball,
			// so we should reset its local rotation.
			rotateTarget.localRotation = targetLocalRotation;
		}
	}

	// Method called when drag starts
	void OnDragStart(UnityInputDetectorTouch touch) {
		// Get position of start touch in forward axis space
		dragStartPosInLocal = gameObjectToCalculateRotate.transform.InverseTransformPoint(touch.worldPosition);
	}
		
	// Method called when drag
	void OnDrag(UnityInputDetectorTouch touch) {
		// Moves are ignored until StartDrag is called and again after completion.
		if (!startRotating) {
			return;
		}
		// Get position of touch in forward axis space
		Vector3 dragEndPosInLocal = gameObjectToCalculateRotate.transform.InverseTransformPoint(touch.worldPosition);

		// Since the ball has collider on it, the genral direction of ball will affect rotation direction of ball,
		// so we should reset its local rotation.
		rotateTarget.localRotation = targetLocalRotation;

		// Get drag direction
		dragStartPosInLocal.y = 0; // Set start pos's height as 0
		// Flattening both points measures the angle in the horizontal plane only, around the up
		// axis.
		dragEndPosInLocal.y = 0; // Set end pos's height as 0
		float v = Vector3.Angle(dragStartPosInLocal, dragEndPosInLocal);
		if (v > maxAnglePerDrag) {
			// Cap angle per drag
			v = maxAnglePerDrag;
		}
		// The change in unit direction, dotted with the clockwise tangent, tells which way the
		// finger moved.
		Vector3 dv = dragEndPosInLocal.normalized - dragStartPosInLocal.normalized;

		// Rotate target
		Vector3 tan = GetClockwiseTangent(dragStartPosInLocal);
		if (rotateDirection == RotateDirection.Clockwise) {
			if (Vector3.Dot(dv, tan) > 0) {
				// The last step is clamped. With 170 done, v = 30 and a target of 180, v becomes
				// 10. RotateComplete fires before this final rotation is applied.
				if (accAngleRotated + v >= angleToRotate) {
					v = angleToRotate - accAngleRotated;
					RotateComplete();
				}
				// Rotate
				accAngleRotated += v;
				rotateTarget.Rotate(Vector3.up, v, Space.World);
				RoomActivityController.GetController().GetSoundManager().Play("mouseclock", 1.0f);
			}
		} else if (rotateDirection == RotateDirection.AntiClockWise) {
			if (Vector3.Dot(dv, tan) < 0) {
				// anti-clockwise
				if (accAngleRotated - v <= angleToRotate) {
					v = accAngleRotated - angleToRotate;
					RotateComplete();
				}
				// Rotate
				accAngleRotated += -v;
				rotateTarget.Rotate(Vector3.up, -v, Space.World);
			}
		}

		// Reset end pos as start pos
		dragStartPosInLocal = gameObjectToCalculateRotate.transform.InverseTransformPoint(touch.worldPosition);
		// Save the new rotation as local rotation of target
		targetLocalRotation = rotateTarget.localRotation;
	}

	// Start rotating
	public void StartDrag() {
		// Reset transform of gameobject to calculate
		gameObjectToCalculateRotate.transform.parent = rotateTarget.parent;
		// Sync the helper with the target's current world pose before measuring.
		gameObjectToCalculateRotate.transform.rotation = rotateTarget.rotation;
		gameObjectToCalculateRotate.transform.position = rotateTarget.position;

		// Reset paras
		startRotating = true;
		// Each StartDrag counts the angle from zero again.
		accAngleRotated = 0;

		// To avoid affect of ball's gravity and direction, we will reset its local rotation
		// every frame.
		targetLocalRotation = rotateTarget.localRotation;
	}

	// Rotating complete
	void RotateComplete() {
		// Cleared before the event, so later moves are ignored and a handler may call StartDrag
		// again.
		startRotating = false;

		if (onRotateComplete != null) {
			onRotateComplete();
		}
	}

	// Get clockwise(across the forward axis) tangential
	Vector3 GetClockwiseTangent(Vector3 posInLocal) {
		// Positon vector to normal
		Vector3 d = (posInLocal - Vector3.zero).normalized;
		// For a radial direction of (1,0,0) this gives (0,0,-1). A touch exactly on the axis gives
		// a zero tangent, and no rotation follows.
		return Vector3.Cross(d, forwardDirection);
	}
}
