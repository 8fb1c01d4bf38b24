/*
 * Drives one leg of the pet's wandering in the bath. After a tiny start delay it sends the nav
 * mesh agent to a target point. It then turns the pet to a target facing, either while closing the
 * last 0.3 units or, after arrival, over a time set by the remaining angle. Finishing the turn
 * completes the state and starts a 3-second idle countdown, after which a new swim state to a
 * random point begins, so the pet keeps cycling. OnStart and OnExit pair up reward, sound, ripple
 * and head-tracking work, OnUpdate runs the delay and head checks, and OnLateUpdate runs the
 * turning and idle timers.
 */
using UnityEngine;

public class PetSwimAroundState : PetBaseState{
	
	private Vector3 targetPosition;
	
	protected PetEndMovingRotateType rotatingType;
	
	private float timeToRotate;
	
	private float accTimeToRotate = 0f;
	
	private bool startRotatingByTime = false;
	
	/// <summary>
	/// Radius around the destination within which distance-based turning runs; Start also uses it
	/// to decide whether the pet is already too close for that mode.
	/// </summary>
	private float distanceToStartRotating = 0.3f;
	
	/// <summary>
	/// Set once per state so the slerp always starts from the facing held on entering the turning
	/// radius, not from the previous frame's facing.
	/// </summary>
	private bool rotatingStartForwardRecorded = false;
	
	private Vector3 rotatingStartForward = Vector3.zero;
	
	private bool needRotating;
	private Vector3 targetForward;
	
	/// <summary>
	/// Counts up from a negative value to zero; a positive value means no idle countdown is
	/// running.
	/// </summary>
	private float accIdleTime;
	/// <summary>
	/// Negative while the start delay runs; OnLateUpdate does nothing until it reaches zero.
	/// </summary>
	protected float accDelayTime;
	
	protected float navSpeed = 0.6f;
	
	/// <summary>
	/// Radians per second, so a half turn of π takes 0.5 s in RotateByTime.
	/// </summary>
	protected float rotateSpeed = Mathf.PI * 2;
	
	protected float idleTime = 3f;
	
	protected float startDelay = 0.0001f;
	
	protected bool interruptable;
	
	protected bool isFinished;
	
	protected bool enableTap = true;

	public PetSwimAroundState(Vector3 tarPosition, bool needRotatingInTheEnd, Vector3 tarForward, PetEndMovingRotateType endRotatingType = PetEndMovingRotateType.BeforeEndByDistance, bool canBeInterrupted = true){
		stateName = StateEnum.SwimAround;
		OnStarted += OnStart;
		OnExited += OnExit;
		targetPosition = tarPosition;
		targetForward = tarForward;
		needRotating = needRotatingInTheEnd;
		rotatingType = endRotatingType;	
		interruptable = canBeInterrupted;
	} 
	
	public float NavSpeed {
		set {
			navSpeed = value;
		}
	}
	
	public bool Interruptable {
		get {
			return interruptable;
		}
	}
	
	protected virtual void OnStart (){
		pet.ThinkingController.ShowThinkingBubble();
		foreach(MoodDataObj o in BathRoomMain.Instance().rewards.idleReward ){
			RewardManager.GetRewardManager().StopReward(o.name);
		}
		RewardManager.GetRewardManager().StartGiveConstantReward(BathRoomMain.Instance().rewards.idleReward);
		
		RewardManager.GetRewardManager().StopReward(BathRoomMain.Instance().rewards.bathReward.name);
		RewardManager.GetRewardManager().StartGiveConstantReward(BathRoomMain.Instance().rewards.bathReward);
		
		// The negative delay defers Start to the first OnUpdate whose accumulated frame time
		// reaches 0.0001 s.
		accDelayTime = -startDelay;
		// A positive value keeps the idle countdown off until the final turn finishes.
		accIdleTime = 1f;
		pet.EffectManager.PlayRippleEffect();
		if(BathRoomMain.Instance().bathRoomPlayingWithFrog.IsFrogOutOfTree()){
			StartLookingAtFrog();
		}
	}
	
	private void Start(){
		pet.EnableNavMeshAgent();
		pet.GetNavMeshAgent().speed = navSpeed;
		pet.GetNavMeshAgent().SetDestination(targetPosition);
		pet.GetNavMeshAgent().stoppingDistance = 0f;
		
		// If the pet starts inside the turning radius, the distance-based slerp would begin
		// partway (at 0.15 units the factor is already 0.5), so turning switches to the time-based
		// mode.
		if(needRotating && (rotatingType == PetEndMovingRotateType.BeforeEndByDistance)){
			float distance = Vector3.Distance(pet.transform.position, pet.GetNavMeshAgent().destination);
			if(distance < distanceToStartRotating){
				rotatingType = PetEndMovingRotateType.AfterEndByTime;
			}
		}
		PlayMoveAnimation();
		
	}
	
	/// <summary>
	/// Runs only while the frog is in its tree. A head still following the frog is released from
	/// it; otherwise head and eyes are unlocked while any toy is dragged and locked again when none
	/// is.
	/// </summary>
	protected virtual void CheckHeadFollowingLogic(){
		if(!BathRoomMain.Instance().bathRoomPlayingWithFrog.IsFrogOutOfTree()){
			if(BathRoomMain.Instance().pet.HeadController.IsFollowingTarget()){
				StopLookingAtFrog();
			}else{
				if(BathRoomMain.Instance().bathRoomPlaying.IsAnyToyDragged()){
					if(BathRoomMain.Instance().pet.HeadController.IsHeadLocked()){
						SetLockHead(false);
					}
				}else{
					if(!BathRoomMain.Instance().pet.HeadController.IsHeadLocked()){
						SetLockHead(true);
					}
				}
			}
		}
	}
	
	private void SetLockHead(bool toLock){
		BathRoomMain.Instance().pet.HeadController.SetLockEyes(toLock);
		BathRoomMain.Instance().pet.HeadController.SetLockHead(toLock);
	}
	
	private void StartLookingAtFrog(){
		BathRoomMain.Instance().pet.HeadController.FollowTarget(BathRoomMain.Instance().bathRoomPlayingWithFrog.GetFrogTransform());
		SetLockHead(false);
	}
	
	private void StopLookingAtFrog(){
		BathRoomMain.Instance().pet.HeadController.StopFollowingTarget();
		SetLockHead(true);
	}
	
	protected virtual void OnExit(){
		pet.ThinkingController.HideThinkingBubble();
		pet.SoundManager.Stop("swim", 0f);
		
		foreach(MoodDataObj o in BathRoomMain.Instance().rewards.idleReward ){
			RewardManager.GetRewardManager().StopReward(o.name);
		}
		
		RewardManager.GetRewardManager().StopReward(BathRoomMain.Instance().rewards.bathReward.name);
		
		pet.DisableNavMeshAgent();
		pet.EffectManager.StopRippleEffect();
		// StopLookingAtFrog also locks head and eyes, so the pet leaves this state with them
		// locked.
		StopLookingAtFrog();
	}
	
	public override void OnUpdate (){
		CheckHeadFollowingLogic();
		if(accDelayTime < 0f){
			accDelayTime += Time.deltaTime;
			if(accDelayTime >= 0f){
				Start();
			}
		}
		
		// NeedToChange is false here, so only subclasses that override it send the pet back to the
		// washing place.
		if(interruptable && NeedToChange()){
			BathRoomMain.Instance().bathControl.MoveTotoBackToWashingPlace();
			return;
		}
	}
	
	private void RotateByDistance(){
		float distance = Vector3.Distance(pet.transform.position, pet.GetNavMeshAgent().destination);
		if(distance <= distanceToStartRotating){
			if(!rotatingStartForwardRecorded){
				rotatingStartForwardRecorded = true;
				rotatingStartForward = pet.transform.forward;
			}
			// A dot product of zero or less means the agent has stopped or moved past the
			// destination, so the turn is forced to its end.
			float product = Vector3.Dot(pet.GetNavMeshAgent().velocity, pet.GetNavMeshAgent().destination - pet.transform.position);
			if(product <= 0f){
				// Zeroing distance makes the slerp factor below exactly 1, landing on
				// targetForward.
				distance = 0f;
				needRotating = false;
				isFinished = true;
				PlayIdleAnimation();
			}
			
			// The factor is 1 - distance/0.3: it is 0 at 0.3 units and 0.75 at 0.075 units, so the
			// pet turns as it closes in.
			pet.transform.forward = Vector3.Slerp(rotatingStartForward, targetForward, (1f -  (distance/distanceToStartRotating)));
		}
		
	}
	
	private void RotateByTime(){
		float distance = Vector3.Distance(pet.transform.position, pet.GetNavMeshAgent().destination);
		// Runs once, when the pet is within the agent's stopping distance, which Start sets to 0.
		if((!startRotatingByTime) && (distance <= pet.GetNavMeshAgent().stoppingDistance)){
			// Turn time is the angle between current and target facing divided by rotateSpeed, so
			// 90° (π/2) takes 0.25 s. Clamping keeps Acos inside its domain despite rounding, and
			// Epsilon avoids dividing by zero when the pet is already aligned.
			timeToRotate = Mathf.Max(Mathf.Acos(Mathf.Clamp(Vector3.Dot(pet.transform.forward, targetForward), -1f, 1f)) / rotateSpeed, Mathf.Epsilon);
			startRotatingByTime = true;
			accTimeToRotate = -timeToRotate;
			rotatingStartForward = pet.transform.forward;
			PlayRotateAnimation();
		}
		
		if(accTimeToRotate < 0f){
			accTimeToRotate += Time.deltaTime;
			if(accTimeToRotate>= 0f){
				// Clamping to zero makes the last slerp factor exactly 1.
				accTimeToRotate = 0f;
				needRotating = false;
				isFinished = true;
				PlayIdleAnimation();
			}
			// The factor runs from 0 at -timeToRotate to 1 at zero.
			pet.transform.forward = Vector3.Slerp(rotatingStartForward, targetForward, (accTimeToRotate + timeToRotate)  / timeToRotate);
		}
		
	}
	
	public override void OnLateUpdate(){
		if(accDelayTime < 0f){
			return;
		}
		// If needRotating is false, nothing here completes the state or starts the idle countdown.
		if(needRotating){
			switch(rotatingType){
			case PetEndMovingRotateType.BeforeEndByDistance:
				RotateByDistance();
				break;
			case PetEndMovingRotateType.AfterEndByTime:
				RotateByTime();
				break;
			}
			
			if(isFinished){
				OnStateComplete();
				// The rotate methods clear needRotating, so this block does not repeat; the
				// 3-second idle countdown then begins.
				accIdleTime = -idleTime;
			}
		}
		if(accIdleTime < 0f){
			accIdleTime += Time.deltaTime;
			if(accIdleTime >= 0f){
				 StartRandomBehaviour();
			}
		}
	}
	
	protected virtual void StartRandomBehaviour(){
		MoveToRandomPosition();
	}
	
	protected virtual void MoveToRandomPosition(){
		// Each follow-up swim ends facing the washing position's forward and turns by distance.
		PetSwimAroundState swimState = new PetSwimAroundState(BathRoomMain.Instance().environmentData.GetRandomPosition(this.pet.transform.position, 1f, BathRoomPointsType.RandomPositionOnNavMesh), true, BathRoomMain.Instance().bathRoomWashing.washingPosition.forward, PetEndMovingRotateType.BeforeEndByDistance);
		BathRoomMain.Instance().pet.stateMachine.StartState(swimState);
	}
	
	protected virtual bool NeedToChange(){
		return false;
	}
	
	#region Animations
	
	protected virtual void PlayMoveAnimation(){
		pet.animationManager.CrossFadeAnimation("Swim", 0.2f);
		// The swim sound is left running if it is already playing, so chained swim states do not
		// restart it.
		if(!pet.SoundManager.IsPlaying("swim")){
			pet.SoundManager.Play("swim", 1f, true, 0f);
		}
		// Taps are ignored while moving; PlayIdleAnimation re-enables them.
		enableTap = false;
	}
	
	protected virtual void PlayIdleAnimation(){
		pet.animationManager.CrossFadeAnimation("Idle", 0.2f);
		pet.SoundManager.Stop("swim", 0f);
		enableTap = true;
	}
	
	protected virtual void PlayRotateAnimation(){
	}
	
	#endregion
	
	#region AnimationEvents
	
	public void OnShakeHeadAnimationComplete(){
		pet.animationManager.CrossFadeToLayer(PetAnimationNames.facialLayer, 0f, 0.2f);
		pet.HeadController.SetLockHead (false);
		pet.HeadController.SetLockEyes(false);
	}
	
	public virtual void OnFrogJumpAway(){
		pet.animationManager.CrossFadeAnimation("Surprise", 0.3f);
		pet.HeadController.SetLockHead (true);
		pet.HeadController.SetLockEyes(true);
	}
	
	public void OnSurpriseFinish(){
	}
	
	public void OnPetTap(){
		// Taps are accepted only during Idle and one at a time; OnTapAnimationFinish re-enables
		// them and unlocks the head.
		if(pet.animationManager.IsAnimationPlaying("Idle") && enableTap){
			enableTap = false;
			// Random.Range with ints excludes the upper bound, so the animation is Tap1 or Tap2.
			string aniName = "Tap"+Random.Range(1, 3);
			pet.animationManager.CrossFadeAnimation(aniName, 0.3f);
			PlayTapSound(aniName);
			pet.HeadController.SetLockHead (true);
			pet.HeadController.SetLockEyes(true);
		}
	}
	
	private void PlayTapSound(string animationName){
		// In the normal mood the sound follows the animation (Tap2 gives "sitnormaltap2"); the
		// energetic mood always uses the first tap sound, and any other mood uses the shake-head
		// sound.
		if(pet.MoodManager.IsInState(MoodStateType.Happiness_Normal)){
			pet.SoundManager.PlayOneShot("sitnormal"+animationName.ToLower(), 1f);
		}else if(pet.MoodManager.IsInState(MoodStateType.Happiness_Energetic)){
			pet.SoundManager.PlayOneShot("sitnormaltap1", 1f);
		}else{
			pet.SoundManager.PlayOneShot("sitshakehead", 1f);
		}
	}
	
	public void OnTapAnimationFinish(){
		enableTap = true;
		pet.HeadController.SetLockHead (false);
		pet.HeadController.SetLockEyes(false);
	}
	
	#endregion
	
}
