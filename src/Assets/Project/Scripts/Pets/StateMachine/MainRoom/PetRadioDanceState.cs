/*
 * Turns the pet to a stand point and starts dancing with head and eyes locked. PlayDance switches
 * dances, ExitDance plays the ending, and OnDanceEnd unlocks head and eyes and completes the
 * state.
 */
using UnityEngine;

public class PetRadioDanceState : PetBaseState {

	private Transform petStandPosition;
	
	private bool inExit;
	
	public PetRadioDanceState() : base() {
		OnStarted += OnStart;
	}
	
	private void OnStart(){
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.startDance, 0.3f);
		// SetPetStandPosition must be called before the state starts.
		LeanTween.rotateY(pet.gameObject, petStandPosition.rotation.eulerAngles.y, 0.3f);
		pet.HeadController.SetLockEyes(true);
		pet.HeadController.SetLockHead (true);
	}
	
	public void SetPetStandPosition(Transform standPoint){
		petStandPosition = standPoint;
	}
	
	public void PlayDance(string danceName){
		pet.animationManager.CrossFadeAnimation(danceName, Time.deltaTime);
	}
	
	public void ExitDance(){
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.endDance, 0.05f);
	}
	
	public void OnDanceEnd(){
		pet.HeadController.SetLockEyes(false);
		pet.HeadController.SetLockHead (false);
		OnStateComplete();
	}
}
