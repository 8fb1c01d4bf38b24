/*
 * Moves the pet in a straight line toward a target transform at a fixed speed each frame, with the
 * nav-mesh agent off and moods paused. The state completes when the pet's position equals the
 * target.
 */
using UnityEngine;

public class PetRunToState : PetBaseState
{
	private Transform moveTarget;

	private float moveSpeed;

	public PetRunToState()
	{
		stateName = StateEnum.RunState;
		OnStarted += OnStart;
		OnExited += OnExit;
	}

	private void OnStart()
	{
		if (pet.IsNavMeshAgentEnabled())
		{
			pet.DisableNavMeshAgent();
		}
		pet.MoodManager.StopAllMoods();
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.run, 0.3f);
		// Writes the pet's current height into the target transform itself, so the straight-line
		// move stays level.
		moveTarget.position = new Vector3(moveTarget.position.x, pet.transform.position.y, moveTarget.position.z);
	}

	private void OnExit()
	{
		pet.MoodManager.StartAllMoods();
	}

	public void SetMoveData(Transform target, float speed)
	{
		moveTarget = target;
		moveSpeed = speed;
	}

	public override void OnUpdate()
	{
		MoveToTarget(moveTarget.position, moveSpeed);
		if (CheckReachTarget(moveTarget.position))
		{
			OnStateComplete();
		}
	}

	private bool CheckReachTarget(Vector3 target)
	{
		bool result = false;
		// MoveTowards lands exactly on the target once it is within one step, so this exact
		// comparison eventually holds.
		if (pet.gameObject.transform.position == target)
		{
			result = true;
		}
		return result;
	}

	private void MoveToTarget(Vector3 target, float speed)
	{
		float maxDistanceDelta = speed * Time.deltaTime;
		pet.transform.position = Vector3.MoveTowards(pet.transform.position, target, maxDistanceDelta);
		pet.transform.LookAt(target);
	}
}
