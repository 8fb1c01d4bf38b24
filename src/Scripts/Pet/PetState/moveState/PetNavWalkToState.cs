using UnityEngine;

// Walks the pet over the NavMesh to a destination. With rotation on (the default) the pet turns, while it
// arrives, to the forward direction (else toward the camera) and the state completes when the turn ends;
// with rotation off it completes on arrival.
public class PetNavWalkToState : PetMoveState {
	protected NavMeshAgent navMeshAgent;
	protected PetRotateBehavior rotateByDistance;
	protected bool enableRotation = true;

	private Vector3 walkingDestination;
	private bool hasForwardDirection;
	private Vector3 forwardDirection;
	private bool arrived;

	public PetNavWalkToState(){
		stateName = StateEnum.WalkToState;
		OnStarted += OnStart;
		OnCompleted += StopMoving;
		OnExited += StopMoving;
	}

	public void SetWalkingDestination(Vector3 walkingDestination){
		this.walkingDestination = walkingDestination;
	}

	public void SetRotation(bool enableRotation){
		this.enableRotation = enableRotation;
	}

	public void SetForwardDirection(Vector3 forwardDirection){
		this.forwardDirection = forwardDirection;
		hasForwardDirection = true;
	}

	protected virtual void OnStart(){
		arrived = false;
		pet.EnableNavMeshAgent();
		navMeshAgent = pet.GetNavMeshAgent();
		navMeshAgent.SetDestination(walkingDestination);
		InitMoveAnimation();
		rotateByDistance = new PetRotateByDistance(pet);
		if (hasForwardDirection){
			rotateByDistance.SetForwardDirection(forwardDirection);
		}
		rotateByDistance.OnRotationEnd += OnArrived;
	}

	protected virtual void InitMoveAnimation(){
		InitWalkAnimation();
	}

	public override void OnLateUpdate(){
		if (enableRotation){
			rotateByDistance.UpdateRotation();
		}else if (!navMeshAgent.hasPath && !navMeshAgent.pathPending){
			OnArrived();
		}
		AdjustMoveAnimation();
	}

	private void OnArrived(){
		if (!arrived){
			arrived = true;
			OnStateComplete();
		}
	}

	private void StopMoving(){
		if (pet.IsNavMeshAgentEnabled()){
			pet.GetNavMeshAgent().Stop();
			pet.DisableNavMeshAgent();
		}
	}
}
