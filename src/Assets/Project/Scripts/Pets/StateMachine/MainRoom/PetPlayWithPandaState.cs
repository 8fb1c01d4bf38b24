/*
 * Plays the panda-rub animation and its sound, stopping the sound on exit; OnRubPandaEnd completes
 * the state.
 */
using UnityEngine;

public class PetPlayWithPandaState : PetBaseState {
	
	public PetPlayWithPandaState() : base() {
		OnStarted += OnStart;
		OnExited += OnExit;
	}
	
	
	private void OnStart(){
		pet.animationManager.CrossFadeAnimation("RubPanda", 0.3f);
		pet.SoundManager.Play("rubpanda", 1, false, 0);
	}
	
	public void OnRubPandaEnd(){
		OnStateComplete();
	}
	
	private void OnExit(){
		pet.SoundManager.Stop("rubpanda", 0);
	}
}
