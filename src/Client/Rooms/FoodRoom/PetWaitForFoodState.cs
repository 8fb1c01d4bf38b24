/*
 * Chases a food target on the nav mesh until the pet eats it. SetMoveData must be called before
 * the state starts. OnStart saves and overrides the agent's speed, stopping distance and angular
 * speed, and OnExit restores them and disables the agent. Each update steers toward the target at
 * the pet's height and picks a phase by distance: within 0.1 the pet jumps at the food, within 0.5
 * it stands and waits, and farther away it leaves the standing pose. Updates do nothing once food
 * is hit or in a frame when the target moved too far. Animation callbacks adjust speed and
 * complete the state once food is eaten.
 */
using UnityEngine;

public class PetWaitForFoodState : PetBaseState
{
	/// <summary>
	/// Radius inside which the pet stops running and stands waiting for the food.
	/// </summary>
	private const float standUpDistance = 0.50f;
	private bool isStanding;
	private bool hitFood;
	private bool isJumping;
	private Transform moveTarget;
	private float moveSpeed;
	private NavMeshAgent agent;
	private float originSpeed;
	private float originAngularSpeed;
	private float originHeadAngle;
	private PetHeadCollider headCollider;
	private PetRotateBehavior rotateBehavior;

	private Vector3 preTargetPosition;
	private float stopDistanceBackup;

	public PetWaitForFoodState()
	{
		stateName = StateEnum.WaitForFoodState;
		OnStarted += new PetStateEventHandler(OnStart);
		OnExited += new PetStateEventHandler(OnExit);
	}
	
	public void SetMoveData(Transform target, float speed)
	{
		moveTarget = target;
		moveSpeed = speed;
	}
	
	private void OnStart()
	{
		pet.MoodManager.StopAllMoods ();
		pet.animationManager.CrossFadeAnimation (PetAnimationNames.run, 0.3f);
		headCollider = pet.GetComponentInChildren<PetHeadCollider> ();
		headCollider.ToggleCollider (false);
		SetupNavAgent();
		hitFood = false;

		// A new rotation behaviour is created on each start and advanced in OnLateUpdate.
		rotateBehavior = new PetRotateByTime (pet, 3.0f);
		// Seeds the previous position so the first movement check compares against the current
		// spot.
		preTargetPosition = moveTarget.position;
	}

	private void SetupNavAgent()
	{
		agent = pet.GetComponent<NavMeshAgent>();
		agent.enabled = true;
		originSpeed = agent.speed;
		agent.speed = moveSpeed;
		stopDistanceBackup = agent.stoppingDistance;
		// Matches the 0.1 reach distance used by CheckReachTarget.
		agent.stoppingDistance = 0.1f;
		originAngularSpeed = agent.angularSpeed;
		agent.angularSpeed = 720f;
	}		

	private void RestoreNavAgent()
	{
		agent.enabled = false;
		agent.speed = originSpeed;
		// updateRotation is not saved in SetupNavAgent, so this sets it to true regardless of its
		// earlier value.
		agent.updateRotation = true;
		agent.stoppingDistance = stopDistanceBackup;
		agent.angularSpeed = originAngularSpeed;
	}
		
	public override void OnUpdate()
	{
		if (moveTarget != null)
		{
			// Uses the pet's own height, so only horizontal distance to the food counts.
			Vector3 targetPos = new Vector3 (moveTarget.position.x, pet.transform.position.y, moveTarget.position.z);
			// Once hitFood is set, IsTargetMovingFast is not called and preTargetPosition stops
			// updating.
			if (!hitFood && !IsTargetMovingFast())
			{
                
				if (CheckNearTarget (targetPos)) {
                  
					if (CheckReachTarget (targetPos)) {                     
                        OnReachedTargetPosition ();
					} else {
                    
						OnEnterTargetArea ();
					}
				}
				else {
					OnExitTargetArea();
				}
				UpdatePosition (targetPos);
			}
		}
	}

	public override void OnLateUpdate()
	{
		rotateBehavior.UpdateRotation ();
		base.OnLateUpdate ();
	}

	private bool IsTargetMovingFast()
	{
		Vector3 targetPos = moveTarget.position;
		// Ignores vertical motion of the target.
		targetPos.y = preTargetPosition.y;
		
		bool result = false;
		// Example: a horizontal move of 0.6 in one frame counts as fast, and that frame skips
		// steering.
		if (Vector3.Distance (preTargetPosition, targetPos) > 0.5f)
		{
			result = true;
		}

		preTargetPosition = targetPos;
		return result;
	}

	private void OnExit()
	{
		RestoreNavAgent ();
	}

	private void UpdatePosition(Vector3 curTarget)
	{		
		agent.SetDestination(curTarget);
	}

	private bool CheckNearTarget(Vector3 target)
	{
		bool result = false;
		if (Vector3.Distance (pet.gameObject.transform.position, target) < standUpDistance)
		{
			result = true;
		}
		return result;
	}
	
	private bool CheckReachTarget(Vector3 target)
	{
		bool result = false;
		if (Vector3.Distance (pet.gameObject.transform.position, target) < 0.1f)
		{
			result = true;
		}
		return result;
	}

	private void OnEnterTargetArea()
	{
		if (!isStanding)
		{
			pet.animationManager.CrossFadeAnimation (PetAnimationNames.waitForFood, 0.1f,0.1f,-1);
			isStanding = true;
			// Halts while standing. OnWaitForFoodEnd2 later sets speed to 1.2, and
			// OnEnterWaitForFoodEnd sets 0.5 if the pet is still near.
			agent.speed = 0.0f;
        }
	}

	private void OnExitTargetArea()
	{
		// Leaving the area clears isJumping, so a later reach can start a new jump.
		isJumping = false;
		if (isStanding)
		{
			pet.animationManager.CrossFadeAnimation ("WaitForFoodEnd2", 0.3f);
			isStanding = false;
			agent.speed = 0.0f;
			rotateBehavior.Reset();
        }
	}

	public void OnReachedTargetPosition()
	{
		if (!isJumping)
		{
			agent.speed = 0f;
			// The head collider is enabled only during a jump and switched off again in
			// OnJumpAtFoodEnd.
			headCollider.ToggleCollider (true);
			pet.animationManager.CrossFadeAnimation ("JumpAtFood", 0.1f, 0.1f, -1);
			pet.SoundManager.PlayOneShot ("jumpatfood");
			isJumping = true;
        }
	}

	public void OnWaitForFoodEnd2()
	{
		agent.speed = 1.2f;
	}

	public void OnEnterWaitForFoodEnd()
	{
		if (!hitFood)
		{
			Vector3 targetPos = new Vector3 (moveTarget.position.x, pet.transform.position.y, moveTarget.position.z);
			if (CheckNearTarget (targetPos))
			{
				agent.speed = 0.5f;
			}
			
		}
	}
	
	
	public void OnFoodEaten()
	{
		hitFood = true;
		Vector3 targetPos = new Vector3 (moveTarget.position.x, pet.transform.position.y, moveTarget.position.z);
		// If the pet is already at the target, nothing happens here, and OnJumpAtFoodEnd plays the
		// exit animation because hitFood is now set.
		if (!CheckReachTarget (targetPos))
		{
			if (isStanding)
			{
				PlayExitAnimation ();
			}
			else
			{
				OnStateComplete ();
			}
		}
	}
	    
	public void OnJumpAtFoodEnd()
	{
		if (hitFood)
		{
			PlayExitAnimation ();
		}
		headCollider.ToggleCollider (false);
		isJumping = false;
	}

	public void PlayBiteSound()
	{
	}

	private void PlayExitAnimation()
	{
		pet.animationManager.CrossFadeAnimation ("JumpAtFoodEnd", 0.05f, 0.1f, -1);
	}

	/// <summary>
	/// Completes the state after the exit animation, on the path that goes through a standing or
	/// jumping pose.
	/// </summary>
	public void OnJumpToFoodEndAndStartToEat()
	{
		OnStateComplete ();
	}

}
