/*
 * Waiting state while a sandwich is prepared. Start pauses moods, sits the pet and enables the
 * head collider. Exit stops head following and fades out the facial layer, and completion disables
 * the collider. The public methods switch between normal sitting, excited anticipation and plate
 * licking. This state does not resume moods itself.
 */
using UnityEngine;

public class PetExcitWaitSandwichState : PetBaseState
{
	private bool isReachTarget;

	private PetHeadCollider headCollider;

	private Transform curTarget;


	public PetExcitWaitSandwichState()
	{
		OnStarted += new PetStateEventHandler(OnStart);
		OnExited += new PetStateEventHandler(HandleOnExited);		
		OnCompleted += new PetStateEventHandler(OnComplete);
	}

	private void HandleOnExited ()
	{
		StopHeadFollow ();
		pet.animationManager.CrossFadeToLayer (PetAnimationNames.facialLayer, 0f, 0.1f);
	}
	
	private void OnStart()
	{
		pet.MoodManager.StopAllMoods ();
		pet.animationManager.CrossFadeAnimation (PetAnimationNames.sit, 0.1f);
		headCollider = pet.GetComponentInChildren<PetHeadCollider> ();
		headCollider.ToggleCollider (true);
	}


	private void OnComplete()
	{
		headCollider.ToggleCollider (false);
	}


	public void StartHeadFollow(Transform target)
	{
		SetFollowTarget (target);
		StartHeadFollow ();
	}

	public void SetFollowTarget(Transform target)
	{
		curTarget = target;
	}

	/// <summary>
	/// Follows curTarget, so SetFollowTarget must come first, because OnExpectBeforeEatEnd calls
	/// this overload directly.
	/// </summary>
	void StartHeadFollow()
	{
		pet.HeadController.SetLockEyes (false);
		pet.HeadController.SetLockHead (false);
		pet.HeadController.FollowTarget (curTarget);
	}
	
	public void StopHeadFollow()
	{	
		// Stops following before relocking, which reverses the order StartHeadFollow uses.
		pet.HeadController.StopFollowingTarget ();
		pet.HeadController.SetLockEyes (true);
		pet.HeadController.SetLockHead (true);
	}

	public void NormalWait()
	{
		pet.animationManager.CrossFadeAnimation (PetAnimationNames.sit, 0.1f);
		// Sets the facial layer weight immediately rather than fading it.
		pet.animationManager.SetLayerWeight (PetAnimationNames.facialLayer, 0.0f);
	}

	public void ExcitWait()
	{
		// Stops the licking sound that OnLicking starts.
		pet.SoundManager.Stop ("lickicecream", 0.0f);
		pet.animationManager.CrossFadeAnimation ("ExpectBeforeEat", 0.1f);
	}

	/// <summary>
	/// Chains into sitting, raises the facial layer, loops the excited face and resumes head
	/// following.
	/// </summary>
	public void OnExpectBeforeEatEnd()
	{
		pet.animationManager.CrossFadeAnimation (PetAnimationNames.sit, 0.3f);
		pet.animationManager.CrossFadeToLayer (PetAnimationNames.facialLayer, 1f, 0.1f);
		pet.animationManager.CrossFadeAnimation ("FacialExcitedLookLoop", 0.1f);
		StartHeadFollow ();
	}

	public void StartLickingPlate()
	{
		pet.animationManager.CrossFadeAnimation ("Lick", 0.1f);
	}
	
	public void StopLickingPlate()
	{
		NormalWait ();
	}

	public void OnLicking()
	{
		RoomActivityController.GetController ().GetSoundManager ().Play("lickicecream", 0.8f,false, 0.0f);
	}



}
