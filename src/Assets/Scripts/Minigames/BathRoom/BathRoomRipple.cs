/*
 * Pins the ripple to its parent's horizontal position at a fixed height once RecordHeight has been
 * called.
 */
using UnityEngine;

public class BathRoomRipple : MonoBehaviour {
	private float initY = -10000f;

	public void Play() {
		particleSystem.Play();
	}

	public void Stop() {
		particleSystem.Stop();
	}

	public void RecordHeight(float height = 0.1f) {
		initY = height;
	}

	private void LateUpdate() {
		// initY starts at -10000 as an unset marker, and any height above -1000 turns pinning on.
		if(initY > -1000f) {
			Vector3 pos = transform.parent.position;
			pos.y = initY;
			transform.position = pos;
		}
	}
}
