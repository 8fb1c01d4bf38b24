/*
 * Reacts to a feather: each tickle area plays the animation named after its TickleAreaType value.
 * Keeping the feather on the weak point for over 3 seconds rolls the pet over once and raises
 * OnPetRollOver. OnTickleRollOverEnd reports the Feather activity as done and completes the state,
 * and the remaining methods play sounds from animation events.
 */
using UnityEngine;

public class PetTickleState : PetBaseState
{
	
	public delegate void PetTickleStateEventHandler();
	
	public event PetTickleStateEventHandler OnPetRollOver;
	
	public event PetTickleStateEventHandler OnPetReady;
	
	private Transform petStandPosition;
	
	private Transform ticklePosition;
	
	private float curTickleTime;
	
	private bool inWeakPoint;
	
	private bool inRollOver;
	
	private bool inTickling;

	private TickleAreaType preTickleArea;

	public PetTickleState(): base(){
		OnStarted += OnStart;
	}
	
	private void OnStart(){
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.toTickle, 0.3f);
		// SetPetStandPosition must be called before the state starts.
		LeanTween.rotateY(pet.gameObject, petStandPosition.rotation.eulerAngles.y, 0.3f);
		
		preTickleArea = TickleAreaType.TickleNone;
		
		pet.animationManager.SetBool("FeatherInWeakPoint", false);
	}
	
	public override void OnUpdate ()
	{
		// inRollOver is never cleared, so the roll-over happens once per state instance.
		if(inWeakPoint && (!inRollOver)){
			curTickleTime += Time.deltaTime;
			// The timer resets when the feather leaves the weak point or tickling ends, so the 3
			// seconds must be continuous.
			if(curTickleTime > 3){
				inRollOver = true;
				pet.animationManager.CrossFadeAnimation(PetAnimationNames.rollOverTickle, 0.3f);
				if(OnPetRollOver != null){
					OnPetRollOver();
				}
				pet.HeadController.SetLockHead(true);
				pet.HeadController.SetLockEyes(true);
			}
		}
	}
	
	public void OnIdleToTickleEnd(){
		if(OnPetReady != null){
			OnPetReady();
		}
	}
	
	public void OnEnterWeakPoint(){
		inWeakPoint = true;
		pet.animationManager.SetBool("FeatherInWeakPoint", true);
		pet.animationManager.CrossFadeAnimation(TickleAreaType.WeakPoint.ToString(), 0.3f);
	}
	
	public void OnExitWeakPoint(){
		inWeakPoint = false;
		curTickleTime = 0;
		pet.animationManager.SetBool("FeatherInWeakPoint", false);
	}
	
	public void SetPetStandPosition (Transform standPosition){
		petStandPosition = standPosition;
	}
	
	public void OnTickleArea(TickleAreaType tickleArea){
		
		// The animation changes only when the area changes or tickling resumes after OnTickleEnd.
		// On the weak point the area is still recorded, but the weak-point animation is kept.
		if(tickleArea!= preTickleArea || (!inTickling)){
			if(!inWeakPoint){
				pet.animationManager.CrossFadeAnimation(tickleArea.ToString(), 0.3f);
			}
			preTickleArea = tickleArea;
		}
			
		inTickling = true;
	}
	
	public void OnTickleEnd(){
		if(inTickling){
			inTickling = false;
			pet.animationManager.CrossFadeAnimation(TickleAreaType.TickleNone.ToString(), 0.8f);
			curTickleTime = 0f;
		}
	}
	
	public void OnTickleRollOverEnd(){
		pet.ThinkingController.HandleOnActivityCompleted(RoomActivityType.Feather);
		OnStateComplete();
	}
	
	public void OnTickled(){
		pet.SoundManager.Play("tickled", 1, false, 0);
	}
	
	public void OnTickledResultStart(){
		pet.SoundManager.Stop("tickled", 0);
		pet.SoundManager.PlayOneShot("tickledstart", 1f);
	}
	
	public void OnTickledResultLoop(){
		pet.SoundManager.PlayOneShot("tickledresult", 1f);
	}
	
	public void OnTickledResultEnd(){
		pet.SoundManager.PlayOneShot("tickledend", 1f);
	}
}
