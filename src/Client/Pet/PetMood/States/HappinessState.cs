/*
 * Mood state that fades its animationLayerId layer up to weight 1 when it starts and back to 0
 * when it stops, each over 0.3.
 */
using UnityEngine;

public class HappinessState : PetMoodBaseState {
	
    [SerializeField]
    private int animationLayerId;

	protected AnimationManager animationManager;
	


    public HappinessState()
    {
       
    }

	protected override void OnStartActions()
	{
		animationManager = pet.animationManager;	
		// While paused, the fade-in is skipped, but the animation manager is still captured for
		// the later stop.
		if (!pauseAction)
		{
			animationManager.CrossFadeToLayer(animationLayerId, 1.0f, 0.3f);
		}
	}

	protected override void OnStopActions()
	{		
		animationManager.CrossFadeToLayer(animationLayerId, 0.0f, 0.3f);
	}
}
