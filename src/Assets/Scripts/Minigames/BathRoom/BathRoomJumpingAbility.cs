/*
 * Moves its object along a ballistic arc toward a target. StartJump computes a launch velocity
 * once, and each Update then adds gravity to it and moves the object. The jump ends when the
 * object drops to minY while falling: it is clamped there, stopped, and onJumpingFinished is
 * raised.
 */
using UnityEngine;

public class BathRoomJumpingAbility : MonoBehaviour{
	public event JumpingAbilityHandler onJumpingFinished;
	public delegate void JumpingAbilityHandler();

	private bool start;
	private Vector3 velocity;
	private Vector3 curGravity = new Vector3(0f, -9.8f , 0f);
	
	[SerializeField]
	private float speedOnXZ = 1f;
	[SerializeField]
	private float minY = -10f;

	public float MinY {
		set {
			minY = value;
		}
	}
	public float SpeedOnXZ {
		set {
			speedOnXZ = value;
		}
	}

	public void StartJump(Vector3 target, Vector3 gravity) {
		start = true;
		curGravity = gravity;
		velocity = CalculateVelocity (target, gravity);
	}

	void Start () {}
	void Update () {
		if(start)
			Jump();
	}

	/// <summary>
	/// Horizontal speed is fixed at speedOnXZ, so the flight time is the flat distance divided by
	/// it, and the vertical speed solves height = vy*t + 0.5*g*t*t. Example: a target 2 units away
	/// at the same height, with speedOnXZ 1 and g.y -9.8, gives t 2 and vy 9.8.
	/// </summary>
	private Vector3 CalculateVelocity(Vector3 target, Vector3 gravity) {
		Vector3 targetBelowMe = target;
		targetBelowMe.y = transform.position.y;

		float distance = Vector3.Distance (transform.position, targetBelowMe);
		float time = distance / speedOnXZ;

		float height = target.y - transform.position.y;
		float speedY = height / time - 0.5f*gravity.y * time;

		return Vector3.up * speedY + (targetBelowMe - transform.position).normalized * speedOnXZ;
	}

	private void Jump() {
		velocity += curGravity * Time.deltaTime;
		Vector3 movement = velocity * Time.deltaTime;

		transform.position += movement;
		// The object keeps facing along its current velocity, so it tilts with the arc.
		transform.forward = velocity.normalized;

		// The jump ends only once the object is moving down, so a jump that starts below minY
		// still rises first.
		if(transform.position.y <= minY && velocity.y < 0) {
			start = false;
			Vector3 pos = transform.position;
			pos.y = minY;
			transform.position = pos;

			if(onJumpingFinished != null)
				onJumpingFinished();
		}
	}
}
