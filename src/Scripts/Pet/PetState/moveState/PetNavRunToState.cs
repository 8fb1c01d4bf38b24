/*
 * Keeps the walk's path, turning and arrival. Only the name and the move animation change.
 */
using UnityEngine;

// PetNavWalkToState at a run.
public class PetNavRunToState : PetNavWalkToState {
	public PetNavRunToState(){
		stateName = StateEnum.RunState;
	}

	protected override void InitMoveAnimation(){
		InitRunAnimation();
	}
}
