/*
 * Starts the pet's slide-in state with a sound at volume 0.3 and, through Invoke, plays the
 * fall-in-water sound 1.5 seconds later. Start tags the game type and Exit does nothing.
 */
using UnityEngine;

public class BathRoomSlidingIn : BathRoomMiniGame
{
	public LeanTweenPath slideInPath;
    public Transform splashPosition;

	public override void Enter()
	{
        BathRoomMain.Instance().pet.stateMachine.StartState(new PetSlideIntoBathRoomState());
        BathRoomMain.Instance().soundManager.PlayOneShot("petslidein", 0.3f);
        Invoke("PlayPetFallInWaterSound", 1.5f);
	}

	private void PlayPetFallInWaterSound()
	{
		BathRoomMain.Instance().soundManager.PlayOneShot("petfallinwater", 1.0f);
	}

	public override void Exit()
	{
	}

    private void Start()
    {
        type = BathRoomMiniGameType.SlideInGame;
    }
}
