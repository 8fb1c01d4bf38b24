/*
 * Turns the pet toward the target facing over the last stretch of a nav-mesh approach, blending by
 * how much of distanceToStartRotating is left. If the pet starts already inside that distance, a
 * PetRotateByTime does the turn instead. Facing changes are passed on to it, and this object
 * raises its own end event when that turn finishes.
 */
using UnityEngine;

public class PetRotateByDistance : PetRotateBehavior
{
	private float distanceToStartRotating;

	private bool rotationEnd;

	private bool rotateByTime;

	private PetRotateByTime petRotateByTime;

	public PetRotateByDistance(Pet pet, float distanceToStart = 0.5f)
		: base(pet)
	{
		distanceToStartRotating = distanceToStart;
		remainingDistance = Vector3.Distance(pet.transform.position, pet.GetNavMeshAgent().destination) - pet.GetNavMeshAgent().stoppingDistance;
		if (remainingDistance < distanceToStartRotating)
		{
			petRotateByTime = new PetRotateByTime(pet);
			petRotateByTime.OnRotationEnd += OnRotateByTimeEnd;
			rotationEnd = true;
			rotateByTime = true;
		}
	}

	public override void SetForwardDirection(Vector3 targetForward)
	{
		this.targetForward = targetForward;
		if (rotateByTime)
		{
			petRotateByTime.SetForwardDirection(targetForward);
		}
	}

	private void OnRotateByTimeEnd()
	{
		rotateByTime = false;
		OnRotationEnded();
	}

	public void SetDistanceToStartRotation(float distanceToStart)
	{
		distanceToStartRotating = distanceToStart;
	}

	public override void UpdateRotation()
	{
		base.UpdateRotation();
		if (rotateByTime)
		{
			petRotateByTime.UpdateRotation();
		}
		remainingDistance = Vector3.Distance(pet.transform.position, destination) - pet.GetNavMeshAgent().stoppingDistance;
		// rotationEnd blocks a second turn until the pet moves back beyond
		// distanceToStartRotating, where the else branch clears it again.
		if (!rotationEnd && remainingDistance < distanceToStartRotating)
		{
			if (!rotatingStartForwardRecorded)
			{
				rotatingStartForwardRecorded = true;
				rotatingStartForward = pet.transform.forward;
				targetForward.y = pet.transform.forward.y;
				OnRotationStarted();
			}
			// Example: with distanceToStartRotating 0.5 and remainingDistance 0.2, t is 0.6, so
			// the pet faces 60% of the way from its start facing to the target.
			pet.transform.forward = Vector3.Slerp(rotatingStartForward, targetForward, 1f - remainingDistance / distanceToStartRotating);
			if (ReachDestination())
			{
				if (remainingDistance <= 0.001f)
				{
					OnRotationEnded();
					rotationEnd = true;
				}
				MoveToDestination();
			}
		}
		else if (remainingDistance > distanceToStartRotating)
		{
			rotationEnd = false;
		}
	}

	public override void Reset()
	{
		base.Reset();
		rotationEnd = false;
	}
}
