/*
 * Stops moods, turns the pet to a stand point and idles. StartDrinkMedicine plays the drinking
 * animation, OnHeal starts the healthy mood, and OnSwallowMedicineEnd restarts moods and completes
 * the state.
 */
using UnityEngine;

public class PetDrinkMedicineState : PetBaseState {

	private Transform petStandPosition;
	
	public PetDrinkMedicineState() {
		OnStarted += OnStart;
	}
	
	private void OnStart(){
		pet.MoodManager.StopAllMoods();
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.idle, Time.deltaTime);
		// SetPosition must be called before the state starts.
		LeanTween.rotate(pet.gameObject, petStandPosition.rotation.eulerAngles, 0.3f);
	}
	
	public void SetPosition(Transform petTargetPosition){
		petStandPosition = petTargetPosition;
	}
	
	public void StartDrinkMedicine(){
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.drinkMedicine, Time.deltaTime);
	}
	
	public void PlaySwallowSound(){
		pet.SoundManager.PlayOneShot("swallowmedicine", 1f);
	}
	
	public void OnSwallowMedicineEnd(){
		pet.MoodManager.StartAllMoods();
		OnStateComplete();
	}
	
	public void OnHeal(){
		pet.MoodManager.StartBeingHealthy();
	}
}
