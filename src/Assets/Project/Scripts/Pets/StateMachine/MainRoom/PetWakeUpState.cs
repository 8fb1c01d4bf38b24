/*
 * Plays the wake-up animation, raises OnWakeUp when it ends, handles petting animations, and on
 * StartToTurn spins the pet around on the bed; OnTurnEnd completes the state.
 */
using UnityEngine;

public class PetWakeUpState : PetBaseState {

	public delegate void PetWalkUpStateEventHandler();
	
	public event PetWalkUpStateEventHandler OnWakeUp;
	
	public PetWakeUpState() : base() {
		OnStarted += OnStart;
	}
	
	private void OnStart(){
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.wakeUp, 0.1f);
	}
	
	public void OnPetting(){
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.pettingStart, 0.3f);
	}
	
	public void EndPetting(){
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.pettingEnd, 0.3f);
	}
	
	public void StartToTurn(){
		pet.animationManager.CrossFadeAnimation("TurnOnBed", 0.3f);
		float animationTime = pet.animationManager.GetCurrentAnimationLength(PetAnimationNames.baseLayer) * 0.8f;
		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.linear;
		// A linear half turn about the vertical axis through the pet, lasting 80% of the current
		// base-layer animation length, so 1.2 s for a 1.5 s clip.
		LeanTween.rotateAround(pet.gameObject, pet.transform.position, Vector3.up, 180f, animationTime , param.ToHash());
	}
	
	public void OnPettingEnd(){
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.idle, 0.3f);
	}
	
	public void OnTurnEnd(){
		OnStateComplete();
	}
	
	public void OnWakeUpEnd(){
		if(OnWakeUp != null){
			OnWakeUp();
		}
	}
}
