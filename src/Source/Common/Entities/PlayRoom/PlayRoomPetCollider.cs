/*
 * Merges touches on a head and a body input detector into one OnPetTouch event.
 * AttachCollidersToPet parents both detectors to the pet's attach points and enables their
 * colliders, and DisableColliders turns them off again.
 */
using UnityEngine;

public class PlayRoomPetCollider : MonoBehaviour {
	
	public delegate void PetTouchEvent();
	public event PetTouchEvent OnPetTouch;
	
	[SerializeField]
	UnityInputDetectorBehaviour headCollider;
	
	[SerializeField]
	UnityInputDetectorBehaviour bodyCollider;
	
	/// <summary>
	/// Cached in Start, so AttachCollidersToPet must not run before Start.
	/// </summary>
	RoomActivityController activityController;
	
	void Start () {
		this.activityController = RoomActivityController.GetController();
		this.headCollider.OnTouch += OnTouch;
		this.bodyCollider.OnTouch += OnTouch;
	}
	
	void OnTouch (UnityInputDetectorTouch touch)
	{
		if (this.OnPetTouch != null) {
			this.OnPetTouch();
		}
	}
	
	public void AttachCollidersToPet ()
	{
		// Attached with zero local offset so the detector sits exactly on the pet's head point;
		// its collider is enabled only after it has been moved.
		this.activityController.GetPet().Attach(this.headCollider.transform, PetAttachPointType.Head, Vector3.zero, default(Quaternion));
		this.headCollider.collider.enabled = true;
		
		this.activityController.GetPet().Attach(this.bodyCollider.transform, PetAttachPointType.Body, Vector3.zero, default(Quaternion));
		this.bodyCollider.collider.enabled = true;
	}
	
	public void DisableColliders ()
	{
		this.headCollider.collider.enabled = false;
		this.bodyCollider.collider.enabled = false;
	}
}
