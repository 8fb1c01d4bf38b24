/*
 * Stops all moods, plays the cup-happy animation and sound, and ends when OnCupHappyComplete is
 * called.
 */
using UnityEngine;

public class PetCupHappyState : PetBaseState {

	public PetCupHappyState(){
		OnStarted += OnStart;
	}

	private void OnStart(){
		pet.MoodManager.StopAllMoods (); 
		pet.animationManager.CrossFadeAnimation ("CupHappy");
		pet.SoundManager.PlayOneShot ("cuphappy");
	}

	public void OnCupHappyComplete()
	{
		OnStateComplete ();	
	}
}
