/*
 * Runs the pet's bed session: it climbs in while pinned each frame to the bed's follow target,
 * sleeps, reacts to bed shake events, and climbs out when woken, with animation events advancing
 * each step. A wake request made during the climb is kept in shouldWakeup and carried out by OnBed
 * once the pet is in. Its four events tell other code when the pet is on the bed, waking, kicking
 * its toy or showing the cover. SetBed, SetSnot and SetForwardDirection must be called before the
 * state starts.
 */
using UnityEngine;

public class PetOnBedState : PetBaseState
{
	public delegate void PetOnBedEventHandler();
	
	public event PetOnBedEventHandler OnPetOnBed;
	
	public event PetOnBedEventHandler OnPetWakeUp;
	
	public event PetOnBedEventHandler OnPetKickToy;
	
	public event PetOnBedEventHandler OnShowCoverEvent;
	
	private MainRoomBed bed;

	private Transform followTarget;
	
	private Transform forwardDirection;
	
	private bool shouldFollow;
	
	private bool shouldWakeup;
	
	private bool isClimbingToBed;
	
	private MainRoomPetSnot petSnot;
	
	private bool isToyIn;

	public PetOnBedState() : base(){
		OnStarted += OnStart;
		OnExited += OnExit;
	}
	
	private void OnStart(){
		if(pet.IsNavMeshAgentEnabled()){
			pet.DisableNavMeshAgent();
		}
		pet.animationManager.CrossFadeAnimation("ClimbToBed", 0.2f);
		LeanTween.rotate(pet.gameObject, forwardDirection.rotation.eulerAngles, 0.5f);
		pet.SoundManager.PlayOneShot("climbtobed", 1f);
		bed.OnPetStartToClimb();
		// These bed handlers are removed in OnExit, so the bed stops driving this state once it
		// ends.
		bed.OnBedIdle += OnBedIdle;
		bed.OnBedStartGentleShake += OnBedGentleShake;
		bed.OnBedStartHeavyShake += OnBedHeavyShake;
		
		followTarget = bed.petFollowTarget;
		shouldFollow = true;
		
		isClimbingToBed = true;
		isToyIn = false;
	}
	
	private void OnExit(){
		bed.DisableBed();
		bed.OnBedIdle -= OnBedIdle;
		bed.OnBedStartGentleShake -= OnBedGentleShake;
		bed.OnBedStartHeavyShake -= OnBedHeavyShake;
		
		pet.MoodManager.StartAllMoods();
		
		petSnot.Hide();
	}
	
	public void DisableShadow(){
		pet.EffectManager.HideShadow();
	}
	
	public void EnableShadow(){
		pet.EffectManager.ShowShadow();
	}
	
	public void SetBed(MainRoomBed bed){
		this.bed = bed;
	}
	
	public void SetSnot(MainRoomPetSnot petSnot){
		this.petSnot = petSnot;
	}
	
	public void SetForwardDirection(Transform forwardDirection){
		this.forwardDirection = forwardDirection;
	}

	public override void OnUpdate ()
	{
		// The pet's position is copied from the target every frame until OnClimbToBedEnd turns
		// following off, and again after OnStartFollow turns it back on.
		if(followTarget != null && shouldFollow ){
			pet.transform.position = followTarget.position;
		}
	}
	
	public void OnClimbToBedEnd(){
		bed.PutPetIn();
		shouldFollow = false;
		if(pet.MoodManager.IsInState (MoodStateType.Happiness_Energetic)){
			pet.animationManager.CrossFadeAnimation("HestitateToBed", 0.3f);
		}else{
			pet.animationManager.CrossFadeAnimation("ToBed", 0.3f);
		}
		
	}
	
	public void OnShowCover(){
		OnEvent(OnShowCoverEvent);
	}
	
	public void PlayYawnSound(){
		pet.SoundManager.PlayOneShot("yawnonbed", 1f);
	}
	
	public void OnBed(){
		isClimbingToBed = false;
		// A WakeUp that arrived during the climb is carried out now instead of settling into
		// sleep.
		if(shouldWakeup){
			WakeUp();
		}else{
			OnBedGentleShake();
			bed.EnableBed();
			OnEvent(OnPetOnBed);
		}
	}
	
	public void OnToyIn(){
		pet.animationManager.CrossFadeAnimation("HugToy", 0.3f);
		isToyIn = true;
	}
	
	public void WakeUp(){
		shouldWakeup = true;
		// During the climb only the flag is set; OnBed acts on it later.
		if(!isClimbingToBed){
			petSnot.Hide();
			if(isToyIn){
				pet.animationManager.CrossFadeAnimation("HugToywakeup" ,0.01f);
			}else{
				pet.animationManager.CrossFadeAnimation("WakeUp", 0.3f);
			}
			pet.SoundManager.PlayOneShot("wakeup", 0.6f);
		}
	}
	
	public void OnStartClimbOffBed(){
		pet.SoundManager.PlayOneShot("climboffbed", 1f);
		bed.PutPetOut();
		bed.OnPetGoOffBed();
		OnEvent(OnPetWakeUp);
	}
	
	public void OnStartFollow(){
		shouldFollow = true;
	}
	
	public void OnClimbOffBedEnd(){
		OnStateComplete();
	}
	
	private void OnBedIdle(){
		// Once waking has been requested, idle and gentle-shake events no longer send the pet back
		// to sleep, while a heavy shake still plays its animation.
		if(!shouldWakeup){
			petSnot.Show();
			if(isToyIn){
				pet.animationManager.CrossFadeAnimation("HugToySleepIdle", 0.3f);
			}else{
				pet.animationManager.CrossFadeAnimation("Sleep", 0.3f);
			}
		}
	}
	
	private void OnBedGentleShake(){
		if(!shouldWakeup){
			petSnot.Show();
			if(isToyIn){
				pet.animationManager.CrossFadeAnimation("HugToySleepIdle", 0.3f);
			}else{
				pet.animationManager.CrossFadeAnimation("Sleep", 0.3f);
			}
		}
	}
	
	public void OnSleep(){
		pet.SoundManager.PlayOneShot("sweetsleep", 1f);
	}
	
	private void OnBedHeavyShake(){
		petSnot.Hide();
		if(isToyIn){
			pet.animationManager.CrossFadeAnimation("HugToyswipeUncomfortable", 0.3f);
		}else{
			pet.animationManager.CrossFadeAnimation("SwipeUncomfortable", 0.3f);
		}
	}
	
	public void OnHugToyWakeUp(){
		OnEvent(OnPetKickToy);
	}
	
	/// <summary>
	/// Events with no subscribers are skipped.
	/// </summary>
	private void OnEvent(PetOnBedEventHandler eventHandler){
		if(eventHandler != null){
			eventHandler();
		}
	}
}
