/*
 * Moves its object along a ballistic arc it integrates itself in LateUpdate, starting when
 * StartThrow computes an initial velocity. The flight ends the first frame the object is
 * descending at or below minY, which StartThrow sets to the target's height; the object is then
 * snapped to that height and onMovingFinished is raised. GetCurrentVelocity exposes the live
 * velocity.
 */
using UnityEngine;

public class PlayRoomThrowAbility : MonoBehaviour {
	public delegate void ThrowingAbilityHandler ();
	public event ThrowingAbilityHandler onMovingFinished;
	
	bool start = false;
	
	[SerializeField] float speedOnXZ = 1.0f;
	
	[SerializeField] float minY = -10.0f;
	
	Vector3 velocity;
	Vector3 lastPosition;
	
	Vector3 curGravity = new Vector3(0.0f, -9.8f, 0.0f);
	
	public bool IsRunning () {
		return this.start;
	}
	
	public float MinY {
		set {
			this.minY = value;
		}
	}
	
	public float SpeedOnXZ {
		set {
			this.speedOnXZ = value;
		}
	}
	
	public Vector3 GetCurrentVelocity () {
		return this.velocity;
	}
	
	public void StartThrow(Vector3 target, Vector3 gravity) {
		this.start = true;
		this.curGravity = gravity;
		this.velocity = this.CalculateVelocity(target, gravity);
		// Overrides any minY set earlier, so the arc always ends at the target's height.
		this.minY = target.y;
		
		this.lastPosition = this.transform.position;
	}
	
	public void StartThrow(Vector3 startDir, Vector3 target, Vector3 gravity) {
		this.start = true;
		this.curGravity = gravity;
		this.velocity = this.CalculateVelocityByStartDirection(startDir, target, gravity);
		this.minY = target.y;
		
		this.lastPosition = this.transform.position;
	}
	
	void Start () {
		
	}
	
	void LateUpdate () {
		if (this.start) {
			this.Move();
		}
	}
	
	/// <summary>
	/// Keeps horizontal speed fixed at speedOnXZ, so flight time is horizontal distance over that
	/// speed, and solves the vertical start speed to reach the target's height in that time.
	/// Starting at the origin with target (2, 1, 0), speed 1 and gravity -9.8: time 2, vertical
	/// speed 1/2 + 9.8 = 10.3, velocity (1, 10.3, 0).
	/// </summary>
	Vector3 CalculateVelocity (Vector3 target, Vector3 gravity) {
		Vector3 targetOnTheSamePlane = target;
		targetOnTheSamePlane.y = this.transform.position.y;
		
		float distOnThePlane	= Vector3.Distance(this.transform.position, targetOnTheSamePlane);
		float time				= distOnThePlane / this.speedOnXZ;
		
		float distYTraveler 	= target.y - this.transform.position.y;
		float velocityY 		= distYTraveler / time - 0.5f * gravity.y * time;
		
		return Vector3.up * velocityY + (targetOnTheSamePlane - this.transform.position).normalized * speedOnXZ;
	}
	
	/// <summary>
	/// Keeps the launch direction and solves the speed along it from height = distance * tan(angle)
	/// + gravity * time squared / 2 with time = distance / horizontal speed. The unsigned angle is
	/// treated as elevation above the horizontal. With distance 2, height 0, 45 degrees and gravity
	/// -9.8: time is about 0.639, horizontal speed about 3.13, speed along the direction about
	/// 4.43.
	/// </summary>
	Vector3 CalculateVelocityByStartDirection (Vector3 startDir, Vector3 target, Vector3 gravity)
	{
		Vector3 targetOnTheSamePlane = target;
		targetOnTheSamePlane.y = this.transform.position.y;
		
		float distOnThePlane = Vector3.Distance(this.transform.position, targetOnTheSamePlane);
		float distYTraveler = target.y - this.transform.position.y;
		float angle = Vector3.Angle(startDir, (targetOnTheSamePlane - this.transform.position).normalized) / 180.0f * Mathf.PI;
		
		float speedOnXZ = distOnThePlane / Mathf.Sqrt((distYTraveler - distOnThePlane * Mathf.Tan(angle)) / gravity.y * 2.0f);
		
        return (speedOnXZ / Mathf.Cos(angle)) * startDir.normalized;
	}
	
	void Move () {
		
		// Restores the integrated position first, so any movement applied to the transform between
		// frames does not shift the arc.
		this.transform.position = this.lastPosition;
		
		// Velocity is updated before the displacement is taken, so each step already uses this
		// frame's gravity.
		this.velocity += this.curGravity * Time.deltaTime;
		Vector3 displacement 	= this.velocity * Time.deltaTime;
		this.transform.position	= this.transform.position + displacement;
		
		// Keeps the object facing its direction of travel.
		this.transform.forward = this.velocity.normalized;
		
		// Requiring downward velocity lets an arc that starts below the target height rise past it
		// before ending.
		if (this.transform.position.y <= this.minY && this.velocity.y < 0) {
			this.start = false;
			
			Vector3 fixPos = this.transform.position;
			fixPos.y	   = this.minY;
			this.transform.position = fixPos;
			
			if (this.onMovingFinished != null) {
				this.onMovingFinished();
			}
		}
		
		this.lastPosition = this.transform.position;
		
	}
	
}
