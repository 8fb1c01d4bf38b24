/*
 * Refusal reaction. It pauses moods, plays the refuse animation and its sound, and when the end
 * callback fires it resumes moods and completes the state.
 */
using UnityEngine;

public class PetRefuseToEatState : PetBaseState {

	public PetRefuseToEatState()
	{
		stateName = StateEnum.EatFoodState;
		OnStarted += new PetStateEventHandler(OnStart);
	}
	
	private void OnStart()
	{
		pet.MoodManager.StopAllMoods ();
		pet.animationManager.CrossFadeAnimation (PetAnimationNames.refuseToEat, 0.3f);
		pet.SoundManager.PlayOneShot ("refusetoeat");
	}
	
	public void OnRefuseToEatEnd()
	{
		pet.MoodManager.StartAllMoods ();
		OnStateComplete ();
	}
	
}
