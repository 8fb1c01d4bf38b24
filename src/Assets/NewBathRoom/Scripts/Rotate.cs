/*
 * Slerps an object's local rotation between two quaternions, where speed is the fraction of the
 * turn covered per second, then destroys itself. The static RotateTo adds a new component on each
 * call and ignores non-positive speeds. For example, a speed of 2 finishes in 0.5 s.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	
	private Quaternion originalRotation;
	private Quaternion targetRotation;
	private bool start;
	private float accT;
	private float rotateSpeed;
	
	public static void RotateTo(GameObject targetObj, Quaternion fromRotation, Quaternion toRotation, float speed) {
		if(speed <= 0.0f) {
			return;
		}
		Rotate rotate = targetObj.AddComponent<Rotate>();
		rotate.RotateTo(fromRotation, toRotation, speed);
	}
	
	public void RotateTo(Quaternion fromRt, Quaternion toRt, float speed) {
		originalRotation = fromRt;
		targetRotation = toRt;
		start = true;
		rotateSpeed = speed;
		accT = 0.0f;
    Debug.Log("Angle: " + Quaternion.Angle(originalRotation, toRt));
	}
	
	void Awake () {
		start = false;
	}
	
	void LateUpdate () {
		if(start) {
			Rotating();	
		}
	}
	
	void Rotating() {
    accT += rotateSpeed * Time.deltaTime;
		if(accT >= 1.0f) {
			transform.localRotation = targetRotation;
			Destroy(this);
			return;
		}
		transform.localRotation = Quaternion.Slerp(originalRotation, targetRotation, accT);
	}
}
