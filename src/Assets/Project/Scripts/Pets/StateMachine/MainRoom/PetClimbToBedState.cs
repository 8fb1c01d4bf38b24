/*
 * Plays the bed-climb animation, a hesitant one when energetic, and tweens the pet to a start
 * point. Animation events do the rest: OnClimbUp tweens the pet to the target in 0.5 s, and
 * OnClimbToBedEnd completes the state.
 */
using UnityEngine;

public class PetClimbToBedState : PetBaseState {

	private Transform startPos;
	
	private Transform targetPos;

	private float curTime ;
	
	private float transTime;
	
	public PetClimbToBedState () {
		OnStarted += OnStart;
	}
	
	private void OnStart(){
		if(pet.MoodManager.IsInState (MoodStateType.Happiness_Energetic)){
			pet.animationManager.CrossFadeAnimation(PetAnimationNames.hesitateClimbToBed, 0.3f);
		}else{
			pet.animationManager.CrossFadeAnimation(PetAnimationNames.climbToBed, 0.3f);
		}
		
		pet.SoundManager.PlayOneShot("climbtobed", 1);
		
		curTime = 0f;
		// Ten frames of the current frame time, about 0.17 s at 60 fps.
		transTime = 10 * Time.deltaTime;
		
		// SetStartPos must be called before the state starts.
		LeanTween.move(pet.gameObject, startPos.position ,transTime);
		LeanTween.rotateY(pet.gameObject, startPos.rotation.eulerAngles.y, 0.3f);
	}
	
	public override void OnUpdate ()
	{
	}
	
	public void SetStartPos(Transform startPos){
		this.startPos = startPos;
	}
	
	public void SetTargetPos(Transform target){
		this.targetPos = target;
	}
	
	private void TransferToBed(){
		LeanTween.move(pet.gameObject, targetPos.position, 0.5f);
	}
	
	public void OnClimbUp(){
		TransferToBed();
	}
	
	public void OnClimbToBedEnd(){
		OnStateComplete();
	}
}
