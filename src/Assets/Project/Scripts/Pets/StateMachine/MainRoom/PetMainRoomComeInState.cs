/*
 * Stops moods while the pet slides into the room along a path, rolls upright and steps aside;
 * OnComeInRotateEnd completes the state, which restarts moods.
 */
using UnityEngine;
public class PetMainRoomComeInState : PetBaseState {
	
	public PetMainRoomComeInState() {
		OnStarted += OnStart;
		OnCompleted += OnComplete;
	}
	
	private void OnStart(){
		pet.MoodManager.StopAllMoods();
	}
	
	private void OnComplete(){
		pet.MoodManager.StartAllMoods();
	}
	
	public void ComeIn(LeanTweenPath comeInPath, Transform completeTarget, string onComplete){
		pet.animationManager.PlayAnimation(PetAnimationNames.slideIdle);
		pet.SoundManager.PlayOneShot("slidein", 1f);
		LeanTweenParams param = new LeanTweenParams();
		param.easeType = LeanTweenType.easeInSine;
		param.onComplete = onComplete;
		param.onCompleteTarget = completeTarget.gameObject;
		// The slide eases in over 1 s, and when it ends the callback named by onComplete is
		// invoked on completeTarget's object.
		LeanTween.move(pet.gameObject, comeInPath.vec3, 1f,param.ToHash());
	}
	
	public void PlayOutOfShellSound(){
		pet.SoundManager.PlayOneShot("outofshell", 1f);
	}
	
	public void RotateToLand(){
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.rotateToLand, Time.deltaTime);
		RoomActivityController.GetController().GetSoundManager().PlayOneShot("petrollout", 0.6f);
		// Both tweens last 70% of the current base-layer animation length, so 1.4 s for a 2 s
		// clip. The pet's x rotation goes to zero and it moves 0.8 units along negative x.
		float animationTime = pet.animationManager.GetCurrentAnimationLength(PetAnimationNames.baseLayer) * 0.7f;
		Vector3 angle = pet.transform.rotation.eulerAngles;
		angle.x = 0f;
		LeanTween.rotate(pet.gameObject, angle, animationTime);
		
		Vector3 position = pet.transform.position;
		position.x -= 0.8f;
		LeanTween.move(pet.gameObject, position, animationTime);
	}
	
	public void OnComeInRotateEnd(){
		OnStateComplete();
	}
}
