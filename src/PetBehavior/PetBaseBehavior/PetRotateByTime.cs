/*
 * Turns the pet in place at a fixed angular speed once it reaches the nav-mesh destination. It
 * first slides the pet onto the destination. It then counts down a time equal to the angle divided
 * by rotateSpeed and slerps by the elapsed fraction, raising start and end events.
 */
using UnityEngine;

public class PetRotateByTime : PetRotateBehavior
{
	private float timeToRotate;

	private float accTimeToRotate;

	protected float rotateSpeed;

	public PetRotateByTime(Pet pet, float rotateSpeed = Mathf.PI / 2f)
		: base(pet)
	{
		this.rotateSpeed = rotateSpeed;
	}

	public override void UpdateRotation()
	{
		base.UpdateRotation();
		remainingDistance = Vector3.Distance(pet.transform.position, destination) - pet.GetNavMeshAgent().stoppingDistance;
		if (!rotatingStartForwardRecorded && ReachDestination() && accTimeToRotate >= 0f)
		{
			MoveToDestination();
			if (remainingDistance > 0.001f)
			{
				return;
			}
			// Example: a 90 degree gap (PI/2 radians) at the default speed of PI/2 per second
			// takes 1 second. Epsilon keeps the time above zero when the pet already faces the
			// target.
			timeToRotate = Mathf.Max(Mathf.Acos(Mathf.Clamp(Vector3.Dot(pet.transform.forward, targetForward), -1f, 1f)) / rotateSpeed, Mathf.Epsilon);
			accTimeToRotate = -timeToRotate;
			rotatingStartForwardRecorded = true;
			rotatingStartForward = pet.transform.forward;
			targetForward.y = pet.transform.forward.y;
			OnRotationStarted();
		}
		if (accTimeToRotate < 0f)
		{
			accTimeToRotate += Time.deltaTime;
			if (accTimeToRotate >= 0f)
			{
				accTimeToRotate = 0f;
				OnRotationEnded();
			}
			pet.transform.forward = Vector3.Slerp(rotatingStartForward, targetForward, (accTimeToRotate + timeToRotate) / timeToRotate);
		}
	}

	public void RestartRotation()
	{
		rotatingStartForwardRecorded = false;
		UpdateRotation();
	}
}
