/*
 * Walks the pet to its bed with the inherited nav walk, with moods stopped, braking on arrival,
 * and a hesitant walk when the mood is energetic.
 */
using UnityEngine;

public class PetWalkToBedState : PetNavWalkToState {
	
	private Transform forwardDirection;
	
	public PetWalkToBedState() : base() {
		
	}
	
	protected override void OnStart(){
		base.OnStart();
		pet.MoodManager.StopAllMoods();
		NavMeshAgent navAgent = pet.GetComponent<NavMeshAgent>();
		navAgent.autoBraking = true;
		// SetForwardDirection must be called first, since its forward vector is handed to the
		// inherited rotateByDistance.
		rotateByDistance.SetForwardDirection(forwardDirection.forward);
		if(pet.MoodManager.IsInState (MoodStateType.Happiness_Energetic)){
			pet.animationManager.CrossFadeAnimation(PetAnimationNames.hesitateWalk, 0.3f);
			pet.SoundManager.PlayOneShot("hesitatewalk", 1f);
		}else{
			pet.animationManager.CrossFadeAnimation(PetAnimationNames.walk, 0.3f);
		}
	}
	
	public void SetForwardDirection(Transform forwardDirection){
		this.forwardDirection = forwardDirection;
	}
	
	public override void OnUpdate(){
		base.OnUpdate();
	}
}
