using UnityEngine;

// An item in a dock slot. Dragged out of the dock (its Drag), it leaves the slot; released, it stays in the
// room until it flies back, is reset or respawns in its slot.
[RequireComponent(typeof(Drag))]
public class DockItem : MonoBehaviour {
	private enum DockItemState {
		InDock,
		Dragged,
		InRoom
	}

	public delegate void DockItemHandler();

	public event DockItemHandler OnItemStartDrag;
	public event DockItemHandler OnItemReleased;
	public event DockItemHandler OnItemBack;

	public UnityInputDetectorBehaviour inputDetector;

	// out of the dock the item is dragged in the room, seen by the room camera, at this distance from it where it meets no drag collider
	[SerializeField]
	private float roomDistance = 4f;

	private DockItemState state = DockItemState.InDock;
	private Dock dock;
	private Transform slot;
	private Vector3 slotLocalPosition;
	private Quaternion slotLocalRotation;
	private Vector3 slotLocalScale;

	private void Awake(){
		dock = GetComponentInParent<Dock>();
		slot = transform.parent;
		slotLocalPosition = transform.localPosition;
		slotLocalRotation = transform.localRotation;
		slotLocalScale = transform.localScale;

		Drag drag = GetComponent<Drag>();
		drag.OnDragStart += HandleOnDragStart;
		drag.OnDragEnd += HandleOnDragEnd;
	}

	private void HandleOnDragStart(Drag drag){
		if (state != DockItemState.InDock){
			return;
		}
		if (dock.IsLocked()){
			drag.StopDragging();
			return;
		}
		state = DockItemState.Dragged;
		transform.parent = null;
		drag.SwitchCamera(Camera.main, roomDistance);
		RaiseEvent(OnItemStartDrag);
	}

	private void HandleOnDragEnd(Drag drag){
		if (state == DockItemState.Dragged){
			state = DockItemState.InRoom;
			RaiseEvent(OnItemReleased);
		}
	}

	public void FlyBackToDock(){
		LeanTween.cancel(gameObject);
		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.easeInOutQuad;
		param.onComplete = "OnFlownBack";
		param.onCompleteTarget = gameObject;
		LeanTween.move(gameObject, slot.TransformPoint(slotLocalPosition), 0.5f, param.ToHash());
		LeanTween.rotate(gameObject, (slot.rotation * slotLocalRotation).eulerAngles, 0.5f);
	}

	private void OnFlownBack(){
		Reset();
	}

	// back in its slot at once (no longer following a finger)
	public void Reset(){
		LeanTween.cancel(gameObject);
		transform.parent = slot;
		transform.localPosition = slotLocalPosition;
		transform.localRotation = slotLocalRotation;
		transform.localScale = slotLocalScale;
		collider.enabled = true;
		state = DockItemState.InDock;
		GetComponent<Drag>().StopDragging();
		RaiseEvent(OnItemBack);
	}

	// back in its slot, growing in from nothing; it can be taken out again once grown (even if its collider was turned off meanwhile)
	public void Respawn(){
		Reset();
		transform.localScale = Vector3.zero;
		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.easeOutBack;
		param.onComplete = "OnRespawned";
		param.onCompleteTarget = gameObject;
		LeanTween.scale(gameObject, slotLocalScale, 0.3f, param.ToHash());
	}

	private void OnRespawned(){
		collider.enabled = true;
	}

	public void ToggleCollider(bool isEnabled){
		collider.enabled = isEnabled;
	}

	private void RaiseEvent(DockItemHandler handler){
		if (handler != null){
			handler();
		}
	}
}
