/*
 * Stops all moods, plays the cup-disappointed animation and sound, and ends when
 * OnCupDisappointedComplete is called.
 */
using UnityEngine;

public class PetCupDisappointedState : PetBaseState {

	public PetCupDisappointedState(){
		OnStarted += OnStart;
	}

	private void OnStart(){
		pet.MoodManager.StopAllMoods (); 
		pet.animationManager.CrossFadeAnimation ("CupDisappointed");
		pet.SoundManager.PlayOneShot ("cupsad");
	}

	public void OnCupDisappointedComplete()
	{
		OnStateComplete ();	
	}

}
