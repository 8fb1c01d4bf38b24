/*
 * Runs a wind-up interaction: enabling turns on the collider and starts the drag rotation on the
 * same GameObject's PlayRoomDragRotate. When that rotation completes, the collider is switched off
 * and, after a one-second delay, IsWindingUpComplete starts returning true. Awake requires
 * PlayRoomDragRotate on the same GameObject and starts with the collider off.
 */
using UnityEngine;

public class PlayRoomClockwork : MonoBehaviour {
	private const float delay = 1.0f;
	private bool isWindingUpComplete = false;
	private PlayRoomDragRotate dragRotate;


	/// <summary>
	/// Enabling resets the completion flag so a new wind-up is needed; disabling leaves the flag as
	/// it was.
	/// </summary>
	public void EnableWindingUp(bool enable) {
		this.collider.enabled = enable;
		if(enable) {
			this.isWindingUpComplete = false;
			this.dragRotate.StartDrag();
		}
	}

	public void DisableWindingUp() {
		this.collider.enabled = false;
	}

	public bool IsWindingUpComplete() {
		return this.isWindingUpComplete;
	}

	void Awake() {
		this.dragRotate = base.gameObject.GetComponent<PlayRoomDragRotate>();
		this.dragRotate.onRotateComplete += this.OnWindingUpComplete;
		this.collider.enabled = false;
	}

	void Update () {
	}

	/// <summary>
	/// The flag is set through Invoke by method name, so the one-second delay passes before
	/// IsWindingUpComplete reports true.
	/// </summary>
	private void OnWindingUpComplete() {
		base.Invoke("SetWindingUpComplete", delay);
		this.collider.enabled = false;
	}

	private void SetWindingUpComplete() {
		this.isWindingUpComplete = true;
	}
}
