/*
 * Eating state for ice cream. On start it pauses all moods, plays the sit-chewing animation and
 * finds the child PetCrunches. The other public methods are animation-timed callbacks that play
 * sounds and chain to HappyAfterEat, then sit and complete the state. This state does not resume
 * moods itself.
 */
using UnityEngine;
public class PetEatIceCreamState :PetBaseState
{
	private PetCrunches foodCrunches;


	public PetEatIceCreamState()
	{
		stateName = StateEnum.EatFoodState;
		OnStarted += new PetStateEventHandler(OnStart);
	}

	private void OnStart()
	{
		pet.MoodManager.StopAllMoods ();
		pet.animationManager.PlayAnimation (PetAnimationNames.sitChewing, 0.0f, -1);
		foodCrunches = pet.GetComponentInChildren<PetCrunches> ();
	}

	public void  OnSwallowStart()
	{
		pet.SoundManager.PlayOneShot ("swallow");
	}


public void OnSwallowEnd()
	{
		pet.animationManager.CrossFadeAnimation ("HappyAfterEat", 0.3f);
		pet.SoundManager.PlayOneShot ("happyaftereat");
	}

	public void OnHappyAfterEatEnd()
	{

		pet.animationManager.CrossFadeAnimation (PetAnimationNames.sit, 0.3f);
		OnStateComplete ();

	}

	public void OnSitChewing()
	{
		pet.SoundManager.PlayOneShot ("sitchewing");
	}

	
	public void OnChewing()
	{		
		foodCrunches.PlayCrunches();
	}

	


}
