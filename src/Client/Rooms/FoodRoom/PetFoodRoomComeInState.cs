/*
 * Entrance sequence for the food room. Moods pause on start and resume on completion. ComeIn
 * slides the pet along a LeanTween path over 1.0 and then calls the named method on
 * completeTarget. RotateToLand moves the pet back to its original position while turning it to y
 * 90, and OnRotateToLandEnd turns it to y 180. OnComeInRotateEnd completes the state.
 */
using UnityEngine;

public class PetFoodRoomComeInState : PetBaseState
{
	public PetFoodRoomComeInState()
	{
		OnStarted += new PetStateEventHandler(OnStart);
		OnCompleted += new PetStateEventHandler (OnComplete);
	}
	

	private void OnStart()
	{
		pet.MoodManager.StopAllMoods ();
	}

	private void OnComplete()
	{		
		pet.MoodManager.StartAllMoods ();
	}
	
	public void ComeIn(LeanTweenPath comeInPath,Transform completeTarget,
	                   string onComplete)
	{
		pet.animationManager.PlayAnimation (PetAnimationNames.slideIdle);
		LeanTweenParams tp = new LeanTweenParams ();
		tp.easeType = LeanTweenType.easeInSine;
		tp.onComplete = onComplete;
		tp.onCompleteTarget = completeTarget.gameObject;
		// The completion callback is passed by method name, through the hash built from tp.
		LeanTween.move (pet.gameObject, comeInPath.vec3, 1.0f, tp.ToHash());
	}

	public void RotateToLand(Transform petOriginalPos)
	{
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.rotateToLand, 0.3f);
		RoomActivityController.GetController ().GetSoundManager ().PlayOneShot ("petrollout", 0.6f);

		LeanTweenParams tp = new LeanTweenParams ();
		tp.easeType = LeanTweenType.easeOutSine;
		// Takes 70% of the current base-layer clip. Example: a 2-second clip gives 1.4 seconds for
		// both the move and the turn.
		float time = pet.animationManager.GetCurrentAnimationLength (PetAnimationNames.baseLayer) * 0.7f;
		LeanTween.move (pet.gameObject, petOriginalPos.position, time, 
		                tp.ToHash());

		Vector3 angle = petOriginalPos.rotation.eulerAngles;
		angle.y = 90.0f;
		LeanTween.rotate (pet.gameObject, angle, time);
	}

	public void PlayOutOfShellSound()
	{
		pet.SoundManager.PlayOneShot ("outofshell");
	}


	public void OnRotateToLandEnd()
	{
		// Uses 80% of the current base-layer clip for the final turn to face y 180.
		float time = pet.animationManager.GetCurrentAnimationLength (PetAnimationNames.baseLayer) * 0.8f;	
		LeanTween.rotate (pet.gameObject, new Vector3(0,180,0), time);
	}

	public void OnComeInRotateEnd()
	{		
		OnStateComplete ();
	}
}
