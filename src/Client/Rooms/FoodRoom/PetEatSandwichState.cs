/*
 * Eating state for a sandwich. On start it pauses moods, fades out the facial layer and plays
 * sit-chewing. When a swallow ends, it either reports to an OnEatSwallowEnd listener or plays a
 * happy reaction. OnHappyAfterEatEnd notifies OnEatHappyEnd if set and completes the state.
 */
using UnityEngine;

public class PetEatSandwichState : PetBaseState
{
	public delegate void PetEatSandwichEventHandler();

	private PetCrunches foodCrunches;

	public event PetEatSandwichEventHandler OnEatSwallowEnd;
	public event PetEatSandwichEventHandler OnEatHappyEnd;

	public PetEatSandwichState()
	{
		stateName = StateEnum.EatFoodState;
		OnStarted += new PetStateEventHandler(OnStart);
	}


	/// <summary>
	/// Static, so the count is shared by every instance. It rises by one on each start and is
	/// consumed in OnSwallowEnd.
	/// </summary>
	static int eatingCount = 0;
	private void OnStart()
	{
		pet.MoodManager.StopAllMoods ();
		pet.animationManager.CrossFadeToLayer (PetAnimationNames.facialLayer, 0f, 0.3f);
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.sitChewing, 0.01f, 0);
		eatingCount++;
		foodCrunches = pet.GetComponentInChildren<PetCrunches> ();
	}

	public void OnChewingStart ()
	{
		pet.SoundManager.PlayOneShot ("chewing");
	}

	public void  OnSwallowStart()
	{
		pet.SoundManager.PlayOneShot ("swallow");
	}
	
	
	public void OnSwallowEnd()
	{
		if (OnEatSwallowEnd != null)
		{
			// Example: two starts leave the count at 2. The first swallow end lowers it to 1, and
			// the second fires OnEatSwallowEnd, completes the state and resets the count to 0.
			if (eatingCount == 1)
			{
				eatingCount =0;
				OnEatSwallowEnd();
				OnStateComplete ();
			}
			else
			{
				eatingCount--;
			}
		}
		else
		{
			// With no listener, completion waits for OnHappyAfterEatEnd, and the count resets
			// here.
			pet.animationManager.CrossFadeAnimation ("HappyAfterEatSandwich", 0.3f);
			pet.SoundManager.PlayOneShot ("happyaftereat");
			eatingCount = 0;
		}

	}
	
	public void OnHappyAfterEatEnd()
	{
		if ( OnEatHappyEnd != null)
		{
			OnEatHappyEnd();
		}
		OnStateComplete ();		
	}
	
	
	public void OnChewing()
	{		
		foodCrunches.PlayCrunches();
		RoomActivityController.GetController ().GetSoundManager ().PlayOneShot ("eatfood");
	}

	


}
