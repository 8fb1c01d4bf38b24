using UnityEngine;

// The pet shakes its head (facial layer) and completes when the shake ends.
public class PetRefuseState : PetBaseState {
	public PetRefuseState(){
		OnStarted += OnStart;
	}

	private void OnStart(){
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.idle, 0.3f);
		pet.animationManager.CrossFadeToLayer(PetAnimationNames.facialLayer, 1f, 0.2f);
		pet.animationManager.PlayAnimation("ShakeHead", 0f);
	}

	public void OnRefuseAnimationEnd(){
		pet.animationManager.SetLayerWeight(PetAnimationNames.facialLayer, 0f);
		OnStateComplete();
	}
}
