using UnityEngine;

/// <summary>
/// Base for states that drive the BlendWalk/BlendRun blend trees from the NavMeshAgent's velocity
/// and the pet's turning rate.
/// </summary>
public class PetMoveState : PetBaseState
{
	// best walking/running speed for animation
	const float bestWalkingSpeed = .8f;
	const float bestRunningSpeed = 2f;
	const float lerpSpeed = 3f;

	public float BestWalkingSpeed{
		get{ return bestWalkingSpeed; }
	}
	public float BestRunningSpeed{
		get{ return bestRunningSpeed; }
	}

	protected Vector3 petLastForward;

	// the fastest aimation its Speed and corresponding rotation
	protected float fastestMoveAnimationSpeed;
	protected float maxRotateAnimationSpeed = 2.5f;
	protected float minTurningAnimationSpeed;
	protected float maxTurningAnimationSpeed;

	// taget animation blend factor
	float targetMoveBlendDirectionFactor;
	float targetMoveBlendSpeedFactor;

	private bool stateEnd;

	private void ResetAnimatorSpeed(){
		pet.animationManager.GetAnimator().speed = 1;
		// Once set on exit, AdjustMoveAnimation returns early. Nothing in this class clears the
		// flag.
		stateEnd = true;
	}
	// Init WalkState: init some state variables(navMeshAgent), play walk animation, adapt
	protected virtual void InitWalkAnimation(){ 
		petLastForward = pet.transform.forward;
		// Each Init call adds another subscription. That is harmless, because ResetAnimatorSpeed
		// gives the same result however often it runs.
		OnExited += ResetAnimatorSpeed;

		pet.animationManager.CrossFadeAnimation("BlendWalk");
		// The speed factor reaches 1 at 30/56 ≈ 0.54. The turning range is 56.25 to about 48.2
		// degrees per second.
		fastestMoveAnimationSpeed = 30f / 56f;
		minTurningAnimationSpeed = 900 / 16f;
		maxTurningAnimationSpeed = 675f / 14f;
		pet.GetNavMeshAgent().speed = bestWalkingSpeed;
		pet.GetNavMeshAgent().autoBraking = true;
		pet.GetNavMeshAgent().acceleration = 4;
	}

	// adapt run animation base on velocity of navMeshAgent
	// Init RunState: init some state variables(navMeshAgent), play run animation, adapt
	protected virtual void InitRunAnimation(){ 
		petLastForward = pet.transform.forward;
		OnExited += ResetAnimatorSpeed;

		pet.animationManager.CrossFadeAnimation("BlendRun");
		// The speed factor reaches 1 at 0.9/0.6 = 1.5. The turning range is 56.25 to 67.5 degrees
		// per second.
		fastestMoveAnimationSpeed = 0.9f / 0.6f;
		minTurningAnimationSpeed = 900 / 16f;
		maxTurningAnimationSpeed = 4050/60f;
		pet.GetNavMeshAgent().speed = bestRunningSpeed;
		pet.GetNavMeshAgent().autoBraking = true;
		pet.GetNavMeshAgent().acceleration = 6;
	}

	// Adjust movement's animation
	protected void AdjustMoveAnimation(){
		// if in end comming to idle state 
		if(stateEnd) return;

		// 1.adjust speed
		targetMoveBlendSpeedFactor = Mathf.Clamp(pet.GetNavMeshAgent().velocity.magnitude, 0, fastestMoveAnimationSpeed) / fastestMoveAnimationSpeed;
		float curMoveBlendingSpeedFactor = pet.animationManager.GetFloat("BlendRunFactor");
		// At 3 units per second, a full 0→1 blend change takes about 0.33 s.
		curMoveBlendingSpeedFactor = Mathf.MoveTowards(curMoveBlendingSpeedFactor, targetMoveBlendSpeedFactor, lerpSpeed * Time.deltaTime);
		pet.animationManager.SetFloat("BlendRunFactor", curMoveBlendingSpeedFactor);


		// 2.adjust direction
		float petTurningSpeed = GetTurningSpeed(); // right positive, left negative
		float curTurningAnimationSpeed = Mathf.Lerp(minTurningAnimationSpeed, maxTurningAnimationSpeed, targetMoveBlendSpeedFactor);
		// For example, turning 30 degrees per second at full run speed gives 30/67.5 ≈ 0.44 before
		// the clamp.
		targetMoveBlendDirectionFactor = petTurningSpeed / curTurningAnimationSpeed;
		targetMoveBlendDirectionFactor = Mathf.Clamp(targetMoveBlendDirectionFactor, -1, 1);
		float curMoveBlendingDirectionFactor = pet.animationManager.GetFloat("BlendRunDirection");
		curMoveBlendingDirectionFactor = Mathf.MoveTowards(curMoveBlendingDirectionFactor, targetMoveBlendDirectionFactor, lerpSpeed * Time.deltaTime);
		pet.animationManager.SetFloat("BlendRunDirection", curMoveBlendingDirectionFactor);
		AdjustAnimatorSpeed(fastestMoveAnimationSpeed, curTurningAnimationSpeed, petTurningSpeed);
		petLastForward = pet.transform.forward;
	}

	// In all set adapt animation speed base on max move speed, current moving(velocity.magnitude), current turing speed to get better balancing animation.
	private void AdjustAnimatorSpeed(float maxAnimationMoveSpeed, float curTurningAnimationSpeed, float turningSpeed){
		float moveSpeed = pet.GetNavMeshAgent().velocity.magnitude;
		float animationSpeed = 0f;

		// 1.1相对速度
		animationSpeed = moveSpeed / maxAnimationMoveSpeed;

		// 1.2转身
		float turningAnimationSpeed = Mathf.Abs(turningSpeed) / curTurningAnimationSpeed;
		// The turning ratio is capped at 2.5, so fast spins cannot speed up the animator without
		// bound.
		turningAnimationSpeed = Mathf.Clamp(turningAnimationSpeed, 0, maxRotateAnimationSpeed);
		if(animationSpeed < turningAnimationSpeed)
			animationSpeed = turningAnimationSpeed;
		// The animator never runs slower than normal. For example, walking at 0.8 against 0.54
		// gives about 1.49.
		animationSpeed = Mathf.Clamp(animationSpeed, 1, float.PositiveInfinity);
		// 2.apply
		pet.animationManager.GetAnimator().speed = animationSpeed;
	}

	private float GetTurningSpeed(){
		// 相对转身
		float turningAngle = Vector3.Angle(petLastForward, pet.transform.forward); 
		// If the last forward lies on the current right side, the pet turned left, so the angle is
		// made negative.
		if(Vector3.Dot(pet.transform.right, petLastForward) > 0) turningAngle = -turningAngle;

		// The result is in degrees per second, matching the turning-speed ranges set in the Init
		// methods.
		return turningAngle / Time.deltaTime;
	}
}
