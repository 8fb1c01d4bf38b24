/*
 * Fallback room activity that keeps the pet busy between other activities. While running, it loops
 * the pet between walking to a random nearby NavMesh point and idling with random animations. It
 * also walks the pet to tapped ground, reports taps on the pet, lets the head follow a held
 * finger, and runs a licking sequence with its own camera after a long stretch of energetic
 * happiness. Animation flags block taps and new triggers while set. OnStart overrides NavMesh
 * agent settings and adds a tap collider, and cancel and completion restore the agent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoomDefaultActivity : RoomActivity {
	
	[SerializeField] protected float walkingDistance = 3f;
	[SerializeField] private Transform randomAnimationHolder;
	
	[SerializeField] private float maxHappyTime = 30;
	[SerializeField] private EffectPlayerPool tapEffect;
	
	public bool lickingWhileHappy = false;
	public bool isInRandomAnimation { get; private set; }
	public bool isInLickingAnimation { get; private set; }
	public bool isInTapAnimation { get; private set; }
	public bool isInRefuseAnimation { get; private set; }
	
	[SerializeField] private Camera lickingCamera;
	[SerializeField] private Transform petLickingTransform;
	[SerializeField] private Transform lickingPosition;
	[SerializeField] private PetLickingParticle lickingParticle;
	
	private MoodRandomAnimations[] randomIdleAnimations;
	
	protected RoomActivityController activityController;
	protected Pet pet;
	protected Dock dock;
	protected SceneCameraManager cameraManager;
	
	/// <summary>
	/// These are bit masks built with 1 &lt;&lt; index for Physics.Raycast, not layer indices.
	/// </summary>
	private int groundLayer;
	private int noReactionLayer;
	
	private PetIdleState idleState;

	/// <summary>
	/// A touch held longer than maxTouchTime (0.2 s) unlocks head and eyes so they can follow the
	/// finger.
	/// </summary>
	protected float curTouchTime = 0;
	protected float maxTouchTime = 0.2f;
	protected bool isTouchScreen = false;
	protected bool isFollowingFinger = false;
	protected Task checkTouch;
	/// <summary>
	/// Limits the refusal head-shake sound to once per 5 seconds; OnRefuse clears it and
	/// AllowRefuse sets it back.
	/// </summary>
	protected bool allowRefuse = true;
	

	
	private float curHappyTime = 0;
	
	private Collider petCollider;
	private float stopDistanceBackup;
	private bool autoBrakingBackup;
	
	public override void Start () {
		
		randomIdleAnimations = randomAnimationHolder.GetComponents<MoodRandomAnimations>();
		
		activityController = RoomActivityController.GetController();
		pet = activityController.GetPet();
		dock = activityController.GetDock();
		cameraManager = activityController.GetCameraManager();
		
		groundLayer = 1 << LayerMask.NameToLayer("Ground");
		noReactionLayer = 1 << LayerMask.NameToLayer("NoPetReaction");
		
		curHappyTime = 0f;
		
		if (lickingWhileHappy && lickingParticle != null){
			lickingParticle.AttachToPet();
		}
	}
	
	/// <summary>
	/// Works only while running. A touch ending on finger 0 walks the pet to the tapped ground
	/// unless an animation flag is set. Head follow and the happiness timer update every frame.
	/// </summary>
	public override void Update () {
		if (IsRunning()){
			
			bool touchScreen = Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended;
			if(touchScreen && !IsPetInAnimation()){
				Vector3 touchGroundPoint;
				if(OnGroundTouched(out touchGroundPoint)){
					StartWalkingToTouchState(touchGroundPoint);
				}
				
			}
			
			UpdateHeadFollow ();
			if (lickingWhileHappy){
				CheckHappyTime();
			}
			
			if (idleState != null){
				isInRandomAnimation = idleState.isAnimationPlaying;
			}
		}
	}
	
	/// <summary>
	/// Time accumulates while the pet is energetic-happy and not sick, and resets to 0 as soon as
	/// that stops. Past maxHappyTime (30 s by default) with no animation playing, the licking run
	/// starts. The licking flag then blocks retriggering until the run completes and clears the
	/// timer.
	/// </summary>
	private void CheckHappyTime(){
		
		PetMoodManager manager = pet.MoodManager;
		bool inState = manager.IsInState(MoodStateType.Happiness_Energetic) && !manager.IsInState(MoodStateType.Sick);
		if (inState){
			
			curHappyTime += Time.deltaTime;
			if (curHappyTime > maxHappyTime && !IsPetInAnimation()){
				StartRunAndLicking();
				
				
				
				isInLickingAnimation = true;
			}
			
		}else {
			curHappyTime = 0f;
		}
	}
	
	/// <summary>
	/// The dock is closed and locked and the camera moves to the licking view. OnLickEnd returns
	/// the camera, and completion unlocks the dock and goes back to idle.
	/// </summary>
	private void StartRunAndLicking(){
		
		PetRunToLickState state = new PetRunToLickState();
		state.SetLookAtTarget(petLickingTransform);
		state.SetRunToPosition(lickingPosition);
		state.OnLickEnd += ResetCamera;
		state.OnCompleted += OnRunAndLickingComplete;
		
		if (lickingParticle != null){
			state.SetLickingParticle(lickingParticle);
		}
		
		pet.stateMachine.StartState(state);
		dock.CloseDock();
		dock.SetLock(true);
		cameraManager.MoveTo(lickingCamera);
	}
	
	private void ResetCamera(){
		cameraManager.Reset();
	}
	
	private void OnRunAndLickingComplete(){
		StartIdleState();
		isInLickingAnimation = false;
		curHappyTime = 0f;
		dock.SetLock(false);
	}
	
	/// <summary>
	/// Random idle animations stop blocking input while the pet is sick; the other flags block in
	/// every case.
	/// </summary>
	public virtual bool IsPetInAnimation(){
		bool sick = pet.MoodManager.IsInState(MoodStateType.Sick);
		return (isInRandomAnimation && !sick) || isInLickingAnimation || isInTapAnimation || isInRefuseAnimation;
	}
	
	/// <summary>
	/// isTouchScreen keeps each touch from starting more than one hold timer. A new touch stops any
	/// timer still running before starting its own.
	/// </summary>
	protected virtual void UpdateHeadFollow () {
		
		bool beginTouch = Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
		bool endTouch = Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended;
		
		if(isTouchScreen == false && beginTouch){
			isTouchScreen = true;
			if(checkTouch != null && checkTouch.Running){
				checkTouch.Stop();
			}
			curTouchTime = 0f;
			checkTouch = new Task(CheckTouch(), true);
			
		}else if (isTouchScreen == true && endTouch){
			isTouchScreen = false;
			checkTouch.Stop();
		}
	}
	
	/// <summary>
	/// Checks once per frame. If the touch ends first, the loop exits and head and eyes stay as
	/// they were.
	/// </summary>
	private IEnumerator CheckTouch () {
		curTouchTime = 0f;
		while(isTouchScreen){
			if (curTouchTime > maxTouchTime){
				pet.HeadController.SetLockHead(false);
				pet.HeadController.SetLockEyes(false);
				isFollowingFinger = true;
				break;
			}
			curTouchTime += Time.deltaTime;
			yield return null;
		}
	}
	
	private void StartWalkingToTouchState(Vector3 touchWorldPosition){
		
		NavMeshHit navMeshHit;
		
		// Snaps the tap to the nearest NavMesh point within 999 units on area mask 1; if none is
		// found, the tap does nothing.
		if (NavMesh.SamplePosition(touchWorldPosition, out navMeshHit, 999f, 1)){
			
			Vector3 destination = navMeshHit.position;
			PetNavWalkToState state = CreateWalkingState(destination);
			pet.stateMachine.StartState(state);
		}
	}
	
	/// <summary>
	/// Touches over UI or no-reaction colliders are ignored. The ground ray can also hit the pet's
	/// collider, which OnStart puts on the Ground layer. A tap on the pet therefore sends the tap
	/// event and returns false instead of walking there.
	/// </summary>
	private bool OnGroundTouched(out Vector3 touchGroundPoint){
		bool result = false;
		
		touchGroundPoint = Vector3.zero;
		
		if (!ShouldIgnoreTouch()){
			Camera camera = cameraManager.GetCamera();
			Vector2 touchPosition = Input.GetTouch(0).position;
			
			Ray ray = camera.ScreenPointToRay(touchPosition);
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit, 999f, groundLayer)){
				
				if (hit.collider != petCollider){
					result = true;
					touchGroundPoint = hit.point;
					
					PlayTapParticle(touchGroundPoint);
				}else{
					OnPetTapped();
				}
				
			}
		}
		return result;
	}
	
	private void OnPetTapped(){
		pet.SendMessage("OnAnimationEvent", "OnPetTap");
	}
	
	private void PlayTapParticle (Vector3 touchGroundPoint) {
		if (tapEffect != null){
			
			// Keeps the touch's x and z but uses the effect object's own height.
			touchGroundPoint = Vector3Helper.ModifyY(touchGroundPoint, tapEffect.transform.position.y);
			tapEffect.PlayEffect(touchGroundPoint, 0f);
			RoomActivityController.GetController().GetSoundManager().PlayOneShot("tapground", 0.1f);
		}
	}

	/// <summary>
	/// With a UI camera, anything its ray hits blocks the touch, whatever its layer. The editor
	/// reads the mouse and devices read finger 0; with no touch, the ray starts at the screen
	/// origin.
	/// </summary>
	private bool ShouldIgnoreTouch(){
		
		bool result = false;
		RaycastHit hit;
		
		Camera uiCamera = cameraManager.GetUICamera();
		if (uiCamera != null){
			
			Vector3 position = Vector3.zero;
			if (Application.isEditor){
				position = Input.mousePosition;
			}else if (Input.touchCount > 0){
				position = Input.GetTouch(0).position;
			}
			
			
			Ray ray = uiCamera.ScreenPointToRay(position);
			if (Physics.Raycast(ray, out hit, 999f)){
				result = true;
			}else if (touchedNoReactionLayer()){
				result = true;
			}
			
		}
		
		else if (touchedNoReactionLayer()){
			result = true;
		}
		
		return result;
	}
	
	/// <summary>
	/// Casts from the mouse position through both the dock camera and the main camera, masked to
	/// NoPetReaction; a hit through either blocks the touch.
	/// </summary>
	private bool touchedNoReactionLayer(){
		
		bool result = false;
		RaycastHit hit;
		
		Camera dockCamera = cameraManager.GetDockCamera();
		Ray dockRay = dockCamera.ScreenPointToRay(Input.mousePosition);
		
		Camera camera = cameraManager.GetCamera();
		Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		
		if (Physics.Raycast(dockRay, out hit, 999f, noReactionLayer) || Physics.Raycast(ray, out hit, 999f, noReactionLayer)){
			result = true;
		
		}

		return result;
	}
	
	/// <summary>
	/// Every walk, random or tapped, ends by entering the idle state.
	/// </summary>
	private PetNavWalkToState CreateWalkingState(Vector3 walkingDestination){
		
		PetNavWalkToState walkingState = new PetNavWalkToState();
		walkingState.SetWalkingDestination(walkingDestination);
		walkingState.OnCompleted += StartIdleState;
		
		return walkingState;
	}
	
	/// <summary>
	/// The agent's stopping distance and auto braking are backed up before being set to 0.1 and
	/// false, so a restore puts back the values from before this start. The tap collider (a trigger
	/// sphere of radius 0.4 on the Ground layer) is created under the pet only when absent, and is
	/// re-enabled on later starts.
	/// </summary>
	public override void OnStart(){
		base.OnStart();
		
		isInLickingAnimation = false;
		isInRandomAnimation = false;
		isInTapAnimation = false;
		isInRefuseAnimation = false;
		curHappyTime = 0f;
		dock.SetLock(false);
		StartGiveConstantReward();
		
		pet.HeadController.SetHeadFollowingSpeed(3f);
		
		stopDistanceBackup = pet.GetNavMeshAgent().stoppingDistance;
		autoBrakingBackup = pet.GetNavMeshAgent().autoBraking;
		pet.GetNavMeshAgent().stoppingDistance = 0.1f;
		pet.GetNavMeshAgent().autoBraking = false;
				
		StartWalkingState();
		
		if (petCollider == null){
			GameObject colliderObject = new GameObject();
			colliderObject.name = "PetCollider";
			colliderObject.transform.parent = pet.transform;
			colliderObject.transform.localPosition = Vector3.zero;
			colliderObject.layer = LayerMask.NameToLayer("Ground");
			petCollider = colliderObject.AddComponent<SphereCollider>();
			petCollider.GetComponent<SphereCollider>().radius = 0.4f;
			petCollider.isTrigger = true;
		}
		petCollider.enabled = true;
	}


	/// <summary>
	/// Camera, rewards and the hold timer are stopped first. base.TryCancel then runs OnCancel,
	/// whose canceled event lets the controller start the next activity.
	/// </summary>
	public override void TryCancel()
	{
		ResetCamera();
		StopConstantReward();
		if (checkTouch != null){
			checkTouch.Stop();
		}
		base.TryCancel();
	}

	/// <summary>
	/// Relocks the head and eyes that a held touch unlocked, disables the tap collider and restores
	/// the agent before base.OnCancel clears the running flag.
	/// </summary>
	protected override void OnCancel(){
		pet.HeadController.SetLockHead(true);
		pet.HeadController.SetLockEyes(true);
		
		petCollider.enabled = false;
		pet.GetNavMeshAgent().stoppingDistance = stopDistanceBackup;
		pet.GetNavMeshAgent().autoBraking = autoBrakingBackup;
		
		base.OnCancel();
	}

	/// <summary>
	/// Ignored while any animation flag is set. The refuse flag set here blocks taps until
	/// OnRefuseEnd resumes walking.
	/// </summary>
	public override void OnRefuse ()
	{
		if (!IsPetInAnimation()){
			base.OnRefuse();
			
			PetRefuseState refuseState = new PetRefuseState();
			refuseState.OnCompleted += OnRefuseEnd;
			
			pet.stateMachine.StartState(refuseState);
			isInRefuseAnimation = true;
			
			if (allowRefuse){
				pet.SoundManager.PlayOneShot("shakehead", 1f);
				allowRefuse = false;
				// Called by method name, so renaming AllowRefuse would leave the sound blocked.
				Invoke("AllowRefuse", 5f);
			}
		}
	}

	private void AllowRefuse(){
		allowRefuse = true;
	}

	private void OnRefuseEnd(){
		isInRefuseAnimation = false;
		StartWalkingState();
	}

	/// <summary>
	/// Destroying the collider's object makes the next OnStart create a new one.
	/// </summary>
	protected override void OnComplete(){

		Destroy(petCollider.gameObject);
		pet.GetNavMeshAgent().stoppingDistance = stopDistanceBackup;
		pet.GetNavMeshAgent().autoBraking = autoBrakingBackup;

	}


	/// <summary>
	/// When a random animation finishes, both handlers run in subscription order: walking starts
	/// first, then the idle state is dropped and the random-animation flag cleared.
	/// </summary>
	private void StartIdleState(){
		isInTapAnimation = false;
		
		idleState = new PetIdleState();
		idleState.SetRandomAnimations(randomIdleAnimations);
		idleState.OnRandomAnimationCompleted += StartWalkingState;
		idleState.OnRandomAnimationCompleted += ResetIdleState;
		pet.stateMachine.StartState(idleState);
	}
	private void ResetIdleState(){
		idleState = null;
		isInRandomAnimation = false;
	}
	
	protected virtual void StartWalkingState(){
		
		Vector3 walkingDestination = GetRandomDestination();
		PetNavWalkToState walkingState = CreateWalkingState(walkingDestination);
		pet.stateMachine.StartState(walkingState);
	}
	
	/// <summary>
	/// Picks a point exactly walkingDistance away from the pet and snaps it to the NavMesh within
	/// that same distance. It retries with new directions until a sample succeeds and does not
	/// return before then.
	/// </summary>
	protected virtual Vector3 GetRandomDestination(){
		
		Vector3 currentPosition = pet.stateMachine.transform.position;
		
		
		Vector2 randomPoint = GetRandomPointOnCircle(walkingDistance);
		
		Vector3 randomPositionOffset = new Vector3(randomPoint.x, 0, randomPoint.y);
		Vector3 totalPositionOffset = randomPositionOffset + currentPosition;
		
		NavMeshHit navMeshHit;
		
		
		while (!NavMesh.SamplePosition(totalPositionOffset, out navMeshHit, walkingDistance, 1)){
			
			randomPoint = GetRandomPointOnCircle(walkingDistance);
			
			randomPositionOffset = new Vector3(randomPoint.x, 0, randomPoint.y);
			totalPositionOffset = randomPositionOffset + currentPosition;
			
			
		}
		
		
		
		
		
		Vector3 walkingDestination = navMeshHit.position;
		return walkingDestination;
	}
	
	/// <summary>
	/// Normalizing a random point inside the unit circle keeps only its direction, so the result
	/// lies on the circle. With radius 3, (0.3, 0.4) becomes (0.6, 0.8) and then (1.8, 2.4).
	/// </summary>
	protected Vector2 GetRandomPointOnCircle(float radius){
		
		Vector2 randomPoint = Random.insideUnitCircle;
		randomPoint.Normalize();
		Vector2 modifiedPoint = randomPoint * radius;
		
		return modifiedPoint;
		
	}
	
}
