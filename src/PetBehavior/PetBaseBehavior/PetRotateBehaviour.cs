/*
 * Base for the pet's turning helpers. It holds the pet, the facing to turn toward, the captured
 * start facing and the nav-mesh destination, and raises start and end events. Subclasses call
 * UpdateRotation each frame. The agent's destination is read only on the first call, so later
 * changes to it are not seen.
 */
using UnityEngine;

public class PetRotateBehavior
{
	public delegate void PetRotateEventHandler();

	protected Pet pet;

	protected Vector3 targetForward;

	protected bool rotatingStartForwardRecorded;

	protected Vector3 rotatingStartForward;

	protected float remainingDistance;

	protected Vector3 destination;

	protected float moveSpeed;

	protected bool recordNavmeshDestination;

	public event PetRotateEventHandler OnRotationStart;

	public event PetRotateEventHandler OnRotationEnd;

	public PetRotateBehavior(Pet pet)
	{
		this.pet = pet;
		// Until SetForwardDirection is called, the pet turns to face the main camera, which is the
		// opposite of the camera's forward.
		targetForward = -Camera.main.transform.forward;
		rotatingStartForwardRecorded = false;
	}

	public virtual void SetForwardDirection(Vector3 targetForward)
	{
		this.targetForward = targetForward;
	}

	public virtual void UpdateRotation()
	{
		if (!recordNavmeshDestination)
		{
			destination = pet.GetNavMeshAgent().destination;
			recordNavmeshDestination = true;
		}
	}

	public virtual void Reset()
	{
		rotatingStartForwardRecorded = false;
	}

	protected void OnEvent(PetRotateEventHandler eventHandler)
	{
		if (eventHandler != null)
		{
			eventHandler();
		}
	}

	protected void OnRotationStarted()
	{
		OnEvent(this.OnRotationStart);
	}

	protected void OnRotationEnded()
	{
		OnEvent(this.OnRotationEnd);
	}

	/// <summary>
	/// Arrival means remainingDistance is under 0.1, or one frame of the agent's velocity would
	/// carry the pet past the destination and flip the direction to it by more than 90 degrees. On
	/// arrival the current speed is stored for MoveToDestination.
	/// </summary>
	protected bool ReachDestination()
	{
		bool result = false;
		Vector3 toDestination = destination - pet.transform.position;
		Vector3 toDestinationNextFrame = toDestination - pet.GetNavMeshAgent().velocity * Time.deltaTime;
		float angle = Vector3.Angle(toDestination, toDestinationNextFrame);
		if (remainingDistance < 0.1f || angle > 90f)
		{
			moveSpeed = pet.GetNavMeshAgent().velocity.magnitude;
			result = true;
		}
		return result;
	}

	protected void MoveToDestination()
	{
		pet.transform.position = Vector3.MoveTowards(pet.transform.position, destination, moveSpeed * Time.deltaTime);
	}
}
