/*
 * Walks the pet straight toward a target transform at a fixed speed with the walk animation. Head
 * and eyes are unlocked during the walk and locked again on exit. On arrival the pet turns to face
 * the camera before the state completes.
 */
using UnityEngine;

public class PetWalkToState : PetBaseState
{
	private Transform moveTarget;

	private float moveSpeed;

	public PetWalkToState()
	{
		stateName = StateEnum.WalkToState;
		OnStarted += OnStart;
		OnExited += OnExit;
	}

	private void OnStart()
	{
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.walk, 0.1f);
		pet.HeadController.SetLockEyes(false);
		pet.HeadController.SetLockHead(false);
	}

	private void OnExit()
	{
		pet.HeadController.SetLockEyes(true);
		pet.HeadController.SetLockHead(true);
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
			LookAtCamera();
			OnStateComplete();
		}
	}

	private bool CheckReachTarget(Vector3 target)
	{
		bool result = false;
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

	private void LookAtCamera()
	{
		Vector3 position = Camera.main.transform.position;
		// The camera position is flattened to the pet's height so the pet only yaws and does not
		// tilt up toward the camera.
		Vector3 target = new Vector3(position.x, pet.transform.position.y, position.z);
		pet.transform.LookAt(target);
	}
}
