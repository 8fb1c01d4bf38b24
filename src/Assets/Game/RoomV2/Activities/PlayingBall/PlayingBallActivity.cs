/*
 * Runs the ball-play room activity. The player drags and throws balls, and each throw is steered
 * at a hoop or a squirrel or left to physics. The pet then looks at the ball, chases and pushes
 * it, wanders at random, or walks to a tapped ground point. Ball drag handlers, hooked up in
 * Start, set flags and queue a delayed basket check, and Update reads those flags each frame to
 * choose the pet's next state on the shared pet state machine. Each pet state is built fresh with
 * a completion callback that starts the next one, so walking, idling, chasing and pushing chain
 * through callbacks. Awake builds the plane and helper object, and Start must run before OnStart,
 * since OnStart relies on the controller references Start caches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayingBallActivity : RoomActivity{

  #region Private Variables
	
	/// <summary>
	/// Largest distance, in world units, the chased ball may have moved since the current run began
	/// for the pet to push it on arrival; beyond this it tries to chase again.
	/// </summary>
	[SerializeField]
	private float noMovementDistance = 0.1f;
  /// <summary>
  /// A freshly thrown ball is chased only once its rigidbody speed is at or below this value; it is
  /// not serialized, so the inspector cannot change it.
  /// </summary>
  private float ballSpeedToChase = 10;
  [SerializeField]
  private float walkingDistance = 3f;
  [SerializeField]
  private float minimalWalkingDistance = 1f;
  [SerializeField]
  private float chasingMoveSpeed = 2f;
  [SerializeField]
  private float randomMoveSpeed = 0.6f;
  /// <summary>
  /// While chasing, the run is re-aimed once the ball is at least this far from the position
  /// recorded when the current run started.
  /// </summary>
  private float distanceToCheckChasingTarget =1f;
  [SerializeField]
  private Transform randomAnimationNode;
  [SerializeField]
  private PlayRoomSquirrel squirrel;
  [SerializeField]
  private PlayRoomBall[] balls;
  [SerializeField]
  private Transform hoopTarget;
  [SerializeField]
  private Transform squirrelTarget;
	[SerializeField]
	private Transform partitioningPlaneReference;
	[SerializeField]
	private float standingDistanceToPushBall;
  [SerializeField]
  private EffectPlayerPool tapEffect;
	/// <summary>
	/// Built in Awake from the reference's forward axis and position, and read only by
	/// IsPointFarAway.
	/// </summary>
	private Plane partitioningPlane;
  /// <summary>
  /// Gate that lets the refuse sound play at most once per five seconds; AllowRefuse sets it back.
  /// </summary>
  private bool allowRefuse = true;
  private PlayRoomBall chasingTarget;
  /// <summary>
  /// The last ball passed to HandleThrowBall; FindChasingTarget considers no other ball.
  /// </summary>
  private PlayRoomBall newlyThrownBall;
	/// <summary>
	/// Scratch object whose transform is rotated in CalculateTotoMovingTarget to obtain forward and
	/// right axes facing away from the camera; its position does not affect the result.
	/// </summary>
	private GameObject gameObjectToCalculateMovingTarget;
  /// <summary>
  /// Ball position recorded when the current run started; Update and OnChasingWalkToTargetComplete
  /// compare the ball's live position against it.
  /// </summary>
  private Vector3 chasingTargetPosition;
  private int timesPushingBall = 0;
  /// <summary>
  /// Sentinel height: CalculateTotoMovingTarget returns y equal to invalidPos - 1 when no standing
  /// point is found, and callers accept a target only if y is greater than invalidPos.
  /// </summary>
  int invalidPos = -10000;
  private RoomActivityController activityController;
  private SceneCameraManager cameraManager;
  private PetStateMachine petStateMachine;
  /// <summary>
  /// Set when the idle state starts a random animation and cleared in StartWalkingState; while it
  /// is set, touches, drags and chase starts do not change the pet's state.
  /// </summary>
  private bool isPlayingRandomAnimation = false;
  private int groundLayer;
  /// <summary>
  /// Set by HandleThrowBall and cleared on a new drag or once a chase actually starts, so a throw
  /// keeps retrying the chase each frame until it succeeds.
  /// </summary>
  bool isThereTargetToChase = false;
  bool isThereAnyBallDragged = false;
  private PlayBallSubAcitivityEnum curSubActivity;
  private PlayRoomBallRewardManager rewardManager;
  [SerializeField]
  private PlayRoomBasketChecker basketChecker;
  [SerializeField]
  private PlayRoomPetCollider petCollider;
  private bool isChasingBall = false;
  /// <summary>
  /// Reset to zero whenever a chase starts or is re-aimed.
  /// </summary>
  private float accTimeToCheckChasingTarget;
  #endregion
  // Use this for initialization
  void Awake() {
    gameObjectToCalculateMovingTarget = new GameObject("GameobjectToCaculateMovingTarget");
    // The plane's normal is the reference's forward axis, and the plane passes through the
    // reference's position.
    partitioningPlane = new Plane(partitioningPlaneReference.forward, partitioningPlaneReference.position);
    // Keeps Update and the drag handlers inactive until OnStart marks the activity running.
    SetIsRunning(false);
  }

  public PlayRoomBall[] GetAllBalls() {
    return balls;
  }
  /// <summary>
  /// Registers the drag handlers on every ball and caches the controller, camera, pet state
  /// machine, reward manager and ground layer that later methods depend on.
  /// </summary>
  override public void Start() {
    foreach (PlayRoomBall ball in balls) {
      ball.AddDragStartEvent(OnBallDragStart);
      ball.AddDragEndEvent(OnBallDragEnd);
    }
    activityController = RoomActivityController.GetController();
    cameraManager = activityController.GetCameraManager();
    petStateMachine = activityController.GetPet().stateMachine;
    rewardManager = PlayRoomBallRewardManager.GetManager();
    groundLayer = LayerMask.NameToLayer("Ground");
    basketChecker.OnBallPassBasket += OnBallPassBasket;
  }

  public override void OnStart() {
    base.OnStart();
    // Begins the reward, starts the pet wandering, and shows the balls.
    StartGiveConstantReward();
    StartIdleActivity();
    foreach (PlayRoomBall ball in balls) {
      ball.Appear();
    }
    // Subscribed here and unsubscribed in TryCancel, so each start and cancel pair leaves exactly
    // one handler attached.
    petCollider.OnPetTouch += OnPetTouch;
    petCollider.AttachCollidersToPet();
    SetIsRunning(true);
    isChasingBall = false;
  }

  protected override void OnCancel() {
    StopConstantReward();
    base.OnCancel();
    isChasingBall = false;
  }
  void OnPetTouch() {
    if (!isPlayingRandomAnimation) {
      activityController.GetPet().SendMessage("OnAnimationEvent", "PlayRoomPetOnTouch");
    }
  }
  /// <summary>
  /// Undoes OnStart: it stops rewards, restores the default head settings, hides the balls and
  /// detaches the pet colliders before Update is turned off.
  /// </summary>
  public override void TryCancel() {
    OnCancel();
    DisableTotoHeadFollowing();
    foreach (PlayRoomBall ball in balls) {
      ball.Disappear();
    }
    petCollider.DisableColliders();
    petCollider.OnPetTouch -= OnPetTouch;
    SetIsRunning(false);
  }

  public override void OnRefuse() {
    // The pet refuses only while idle or walking, and only if no random animation is playing. The
    // head shake replays on every call, but the sound is rate-limited by allowRefuse and the
    // five-second delayed AllowRefuse.
    if (petStateMachine.GetCurrentStateName() == StateEnum.IdleState ||
        petStateMachine.GetCurrentStateName() == StateEnum.WalkToState) {
      if (!isPlayingRandomAnimation) {
        string shakeHeadAnimName = "ShakeHead";
        activityController.GetPet().animationManager.CrossFadeToLayer(PetAnimationNames.facialLayer, 1f, 0.2f);
        activityController.GetPet().animationManager.PlayAnimation(shakeHeadAnimName);
        if (allowRefuse) {
          activityController.GetPet().SoundManager.PlayOneShot("shakehead",1f);
          allowRefuse = false;
          Invoke("AllowRefuse", 5f);
        }
      }
    }
  }
  void AllowRefuse() {
    allowRefuse = true;
  }

  public override void Update() {
    if (!IsRunning()) {
      return;
    }
    CheckIfBallsInView();
    // A pending throw starts a chase only when the pet is not already chasing, no random animation
    // is playing, and CheckChasingBall finds a reachable ball; otherwise the flag stays set and
    // the check repeats next frame.
    if (isThereTargetToChase && curSubActivity != PlayBallSubAcitivityEnum.ChasingBall && !isPlayingRandomAnimation &&
        CheckChasingBall()) {
      curSubActivity = PlayBallSubAcitivityEnum.ChasingBall;
      isThereTargetToChase = false;
    }
    if (isChasingBall && chasingTarget != null) {
      accTimeToCheckChasingTarget += Time.deltaTime;
      // Re-aims the run when the ball has drifted from where this run was aimed. For example, with
      // the default threshold of 1, a ball that rolls 1.2 units starts a new run toward a freshly
      // computed standing point.
      if (accTimeToCheckChasingTarget >= 0 && Vector3.Distance(chasingTargetPosition, chasingTarget.transform.position) >= distanceToCheckChasingTarget) {
        accTimeToCheckChasingTarget = 0f;
        Vector3 alignedTarget = CalculateTotoMovingTarget(chasingTarget.transform.position);
        StartChasingState(alignedTarget);
      }
    }
    // While a ball is held, this ends any chase and makes the pet look at the ball unless it is
    // already in the LookAtBall state.
    if (isThereAnyBallDragged && petStateMachine.GetCurrentStateName() != StateEnum.LookAtBall && !isPlayingRandomAnimation) {
      isChasingBall = false;
      TotoStartLookingAtBall();
    }
    // The ground tap is checked last in the frame, so its walk state is the last one started; a
    // handled tap also resets the sub-activity to idle.
    if (CheckTouchGround()) {
      isChasingBall = false;
      curSubActivity = PlayBallSubAcitivityEnum.IdleActivity;
      return;
    }
  }

  /// <summary>
  /// Both factories build a new state for each move and attach the handler that chains to the next
  /// state; the caller sets the speed.
  /// </summary>
  PetPlayRoomWalkState CreateWalkingState(Vector3 walkingDestination,PetBaseState.PetStateEventHandler onCompleteHandler) {
    PetPlayRoomWalkState roomWalkState = new PetPlayRoomWalkState();
    roomWalkState.SetWalkingDestination(walkingDestination);
    roomWalkState.EnableRotateBehaviour();
    roomWalkState.OnCompleted += onCompleteHandler;
    return roomWalkState;
  }
  PetPlayRoomRunState CreateRunningState(Vector3 walkingDestination,PetBaseState.PetStateEventHandler onCompleteHandler) {
    PetPlayRoomRunState roomRunState = new PetPlayRoomRunState();
    roomRunState.SetWalkingDestination(walkingDestination);
    roomRunState.EnableRotateBehaviour();
    roomRunState.OnCompleted += onCompleteHandler;
    return roomRunState;
  }
  void TotoStartLookingAtBall() {
    PetPlayRoomLookAtBallState lookAtBallState = new PetPlayRoomLookAtBallState(Camera.main.transform.position);
    lookAtBallState.OnCompleted += OnLookAtBallComplete;
    petStateMachine.StartState(lookAtBallState);
  }
  void OnLookAtBallComplete() {
    StartIdleActivity();
  }
  /// <summary>
  /// True if the pet is tired from happiness or sick; either blocks chasing and makes every throw
  /// take the non-basket path in HandleThrowBall.
  /// </summary>
  bool IsTotoTired() {
    PetMoodManager moodManager = activityController.GetPet().MoodManager;
    bool isHappyTired = moodManager.IsInState(MoodStateType.Happiness_Tired);
    bool isSick = moodManager.IsInState(MoodStateType.Sick);
    return isHappyTired || isSick;
  }
  void OnStartPlayRandomAnimation() {
    isPlayingRandomAnimation = true;
  }
  void CheckIfBallsInView() {
      // Runs every frame while the activity is running, so TakeBall is called again on each frame
      // that a ball remains out of view.
      foreach (PlayRoomBall ball in balls) {
      if (ball.IsOutOfView()) {
          squirrel.TakeBall(ball);
        }
      }
  }
  /// <summary>
  /// Cancels any pending chase, marks a drag in progress, and schedules BallNotPassBasket in three
  /// seconds as a fallback that HandleThrowBall later cancels or reschedules.
  /// </summary>
  void OnBallDragStart(Drag dr) {
    if (!IsRunning()) {
      return;
    }
      isThereTargetToChase = false;
      isThereAnyBallDragged = true;
      Invoke("BallNotPassBasket", 3f);
      if(!isPlayingRandomAnimation){
        DisableTotoHeadFollowing();
        TotoStartLookingAtBall();    
      }
  }
  void OnBallDragEnd(Drag dr) {
    if (!IsRunning()) {
        return;
      }
      isThereAnyBallDragged = false;
      PlayRoomBall enteredBall = dr.GetComponent<PlayRoomBall>();
      // The throw direction is on screen, so the first two angles below compare it with
      // screen-space directions to each target.
      Vector3 throwDirection = enteredBall.GetDragDirectionOnScreen();

      float angleToHoop = Vector3.Angle(throwDirection, CalculateTargetDirection(dr.transform.position, hoopTarget.position));
      float angleToSquirrel = Vector3.Angle(throwDirection, CalculateTargetDirection(dr.transform.position, squirrelTarget.position));

      // Screen angle of the throw from the rightward axis, scaled to the range 0 to 1: 0 is
      // rightward, 0.5 is straight up or down, and 1 is leftward. It becomes the throw factor.
      float angleToGravityDirection = Vector3.Angle(throwDirection, Vector3.right) / 180f;
      float angleToHoopInWorldSpace = CalculateAngleOnXZInWorldSpace(dr.transform.position, hoopTarget.position, enteredBall);
      float angleToSquirrelInWorldSpace = CalculateAngleOnXZInWorldSpace(dr.transform.position, squirrelTarget.position, enteredBall);
      bool toBasket = false;

      // The hoop wins when the screen angle is within 30 degrees and the ground-plane angle is
      // under 20, or when the ground-plane angle alone is under 15. For example, screen 25 and
      // world 18 throws at the hoop, while screen 40 and world 18 does not. The hoop is tested
      // first, so a throw matching both targets goes to the hoop.
      if ((angleToHoop <= 30f && angleToHoopInWorldSpace < 20f) || angleToHoopInWorldSpace < 15f) {
        enteredBall.SetThrowFactor(angleToGravityDirection);
        enteredBall.Throw(hoopTarget.position, new Vector3(0, -9.8f, 0));
        // The goal reward and activity completion are counted here, at the throw, not when
        // basketChecker reports a pass.
        rewardManager.OnBallGoal();
        activityController.GetPet().ThinkingController.HandleOnActivityCompleted(RoomActivityType.Ball);
        toBasket = true;
      } else if ((angleToSquirrel <= 30f && angleToSquirrelInWorldSpace < 20f) || angleToSquirrelInWorldSpace < 15f) {
        // Squirrel throws use half the factor computed for hoop throws.
        enteredBall.SetThrowFactor(angleToGravityDirection / 2f);
        enteredBall.Throw(squirrelTarget.position, new Vector3(0, -9.8f, 0));
        rewardManager.OnSquirrelHit();
      } else {
        // A throw aimed at neither target is released to normal physics with gravity.
        dr.rigidbody.isKinematic = false;
        dr.rigidbody.useGravity = true;
      }
      if(!isPlayingRandomAnimation){
        HandleThrowBall(enteredBall,toBasket);
      }
  }
  /// <summary>
  /// Records the ball for FindChasingTarget and flags a chase, then decides which animation event
  /// the pet gets. A basket throw arms basketChecker and waits up to three seconds for
  /// OnBallPassBasket; any other throw sends the event from BallNotPassBasket immediately.
  /// </summary>
  void HandleThrowBall(PlayRoomBall throwTarget,bool toBasket) {
    newlyThrownBall = throwTarget;
    isThereTargetToChase = true;
    if(IsTotoTired()){
      toBasket = false;
    }
    if (toBasket) {
      CancelInvoke("BallNotPassBasket");
      basketChecker.InitializeChecker();
      Invoke("BallNotPassBasket", 3f);
    } else {
      CancelInvoke("BallNotPassBasket");
      BallNotPassBasket();
    }
  }
  /// <summary>
  /// Reached either by the three-second timer or directly from HandleThrowBall; it turns the
  /// checker off and sends the "OnBallTrown" animation event.
  /// </summary>
  void BallNotPassBasket() {
    basketChecker.DisableChecker();
    activityController.GetPet().SendMessage("OnAnimationEvent", "OnBallTrown");
  }
  void OnBallPassBasket() {
    // Cancelling the timer first keeps the non-basket event from also being sent after a
    // successful pass.
    CancelInvoke("BallNotPassBasket");
    SendBallThrownToBasketEvent();
  }
  private void SendBallThrownToBasketEvent(){
    activityController.GetPet().SendMessage("OnAnimationEvent", "OnBallThrownToBasket");
  }
  /// <summary>
  /// Returns the angle in degrees between the horizontal direction to the target and the ball's
  /// world-space drag velocity, with the vertical parts of both removed.
  /// </summary>
  float CalculateAngleOnXZInWorldSpace(Vector3 dragEndPos,Vector3 targetPos,PlayRoomBall ball) {
    Vector3 targetDir = (targetPos - dragEndPos);
    targetDir.y = 0f;
    Vector3 dragEndVelocity = ball.GetDragVelocityInWorld();
    dragEndVelocity.y = 0f;
    float angle = Vector3.Angle(targetDir, dragEndVelocity);
    return angle;
  }
  /// <summary>
  /// Returns the unit screen-space direction from the drag end point to the target, with the depth
  /// component dropped.
  /// </summary>
  Vector3 CalculateTargetDirection(Vector3 dragEndPos,Vector3 targetPos) {
    Vector3 dragEndScreenPos = Camera.main.WorldToScreenPoint(dragEndPos);
    dragEndScreenPos.z = 0f;
    Vector3 targetScreenPos = Camera.main.WorldToScreenPoint(targetPos);
    targetScreenPos.z = 0f;
    return (targetScreenPos - dragEndScreenPos).normalized;
  }

  /// <summary>
  /// Refuses to chase while the pet is tired or looking at a ball. Otherwise it picks a target,
  /// makes the head follow the ball with looser limits (50 degrees, eyes and head unlocked) and
  /// starts the run; DisableTotoHeadFollowing reverses these settings.
  /// </summary>
  bool CheckChasingBall() {
    if(IsTotoTired()){
      return false;
    }
    if(activityController.GetPet().stateMachine.GetCurrentStateName() == StateEnum.LookAtBall){
      return false;
    }
    Vector3 alignedPos;
    chasingTarget = FindChasingTarget(out alignedPos);
    if (chasingTarget != null) {
      isChasingBall = true;
      accTimeToCheckChasingTarget = 0f;
      activityController.GetPet().HeadController.FollowTarget(chasingTarget.transform);
      activityController.GetPet().HeadController.SetMaxHeadAngle(50);
      activityController.GetPet().HeadController.SetLockEyes(false);
      activityController.GetPet().HeadController.SetLockHead(false);
      StartChasingState(alignedPos);
      return true;
    }
    return false;
  }
  void StartChasingState(Vector3 targetPosition) {
    PetPlayRoomRunState petRunState = CreateRunningState(targetPosition, OnChasingWalkToTargetComplete);
    petRunState.SetRunningSpeed(chasingMoveSpeed);
    petStateMachine.StartState(petRunState);
    // Turns the pet to face horizontally from its standing point toward the ball, and records the
    // ball position that later distance checks compare against.
    petRunState.SetRotateTargetDirection(Vector3Helper.ModifyY(chasingTarget.transform.position - targetPosition, 0));
    chasingTargetPosition = chasingTarget.transform.position;
  }
  void OnChasingWalkToTargetComplete() {
    // On arrival, the pet pushes if the ball has barely moved. With the default of 0.1, a ball
    // that shifted 0.05 is pushed, while one that shifted 0.3 sends control to CheckAfterChasing
    // to try again.
    if (Vector3.Distance(chasingTarget.transform.position,chasingTargetPosition) <= noMovementDistance) {
      isChasingBall = false;
      DisableTotoHeadFollowing();
      PetPushBallState state = new PetPushBallState(chasingTarget);
      state.OnCompleted += OnPushBallComplete;
      petStateMachine.StartState(state);
    } else {
      CheckAfterChasing();
    }
  }
  void DisableTotoHeadFollowing(){
    activityController.GetPet().HeadController.StopFollowingTarget();
    activityController.GetPet().HeadController.SetMaxHeadAngle(30);
    activityController.GetPet().HeadController.SetLockEyes(true);
    activityController.GetPet().HeadController.SetLockHead(true);
  }
  void OnPushBallComplete() {
    timesPushingBall++;
    StartIdleActivity();
  }
  void CheckAfterChasing() {
    if (!CheckChasingBall()) {
      isChasingBall = false;
      StartIdleActivity();
    }
  }
  /// <summary>
  /// Only newlyThrownBall is considered, and only once it is slow enough and a standing point near
  /// it lies on the NavMesh; on failure it returns null and sets pos to zero.
  /// </summary>
  PlayRoomBall FindChasingTarget(out Vector3 pos) {
    if (newlyThrownBall != null) {
      if (newlyThrownBall.rigidbody.velocity.magnitude <= ballSpeedToChase) {
        Vector3 target = CalculateTotoMovingTarget(newlyThrownBall.transform.position);
        if (target.y > invalidPos) {
          pos = target;
          return newlyThrownBall;
        }
      }
    }
    pos = Vector3.zero;
    return null;
  }
	bool IsPointFarAway(Vector3 point){
		// Returns true when the point lies on the side of the plane that its normal faces.
		return partitioningPlane.GetSide(point);
	}
	/// <summary>
	/// Builds a frame whose forward axis points horizontally from the camera toward the ball, using
	/// the ball's height for the camera. It then tries standing points beyond the ball away from
	/// the camera, to its left, to its right, and on the camera side, returning the first that lies
	/// on the NavMesh, or y equal to invalidPos - 1 if none does.
	/// </summary>
	private Vector3 CalculateTotoMovingTarget(Vector3 pushTargetPos){
		Vector3 vectorFromCameraToTarget;
		List<Vector3> moveTargetDirectionList;
    Vector3 result;
    Vector3 cameraWorldPos = Camera.main.transform.position;
    cameraWorldPos.y = pushTargetPos.y;
    vectorFromCameraToTarget = (pushTargetPos - cameraWorldPos).normalized;

    gameObjectToCalculateMovingTarget.transform.LookAt(gameObjectToCalculateMovingTarget.transform.position + (vectorFromCameraToTarget * 10f), Vector3.up);
		moveTargetDirectionList = new List<Vector3>();
		moveTargetDirectionList.Add(gameObjectToCalculateMovingTarget.transform.forward);
		moveTargetDirectionList.Add(-gameObjectToCalculateMovingTarget.transform.right);
		moveTargetDirectionList.Add(gameObjectToCalculateMovingTarget.transform.right);
		moveTargetDirectionList.Add(-gameObjectToCalculateMovingTarget.transform.forward);
		foreach(Vector3 currentTargetDirection in moveTargetDirectionList){
			if(TestTarget(pushTargetPos,currentTargetDirection,out result)){
				return result;
			}
		}
		return new Vector3(0,invalidPos-1,0);
	}
	/// <summary>
	/// Samples the NavMesh within 5 units across all areas. Because the candidate's height is
	/// copied from the hit, the 0.01 check compares horizontal position only, so a candidate is
	/// accepted only if it lies on the mesh itself. For example, a hit 0.2 units away sideways is
	/// rejected.
	/// </summary>
	bool TestTarget(Vector3 originalPos,Vector3 direction,out Vector3 result){
		Vector3 testTarget = originalPos + (direction * standingDistanceToPushBall);
		NavMeshHit hit;
		if(NavMesh.SamplePosition(testTarget, out hit, 5, -1)){
			testTarget.y = hit.position.y;
			if(Vector3.Distance(testTarget,hit.position) <= 0.01f){
				result = hit.position;
				return true;
			}
		}
		result = Vector3.zero;
		return false;
  }
  void StartIdleActivity() {
    StartWalkingState();
    curSubActivity = PlayBallSubAcitivityEnum.IdleActivity;
  }
  bool CheckTouchGround() {
    // Only the first touch is read, and only on the frame its phase is Ended.
    bool isTouch = Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended;
    Vector3 touchedGroundPoint;
    if (IsRunning() && isTouch && !isPlayingRandomAnimation && OnGroundTouched(out touchedGroundPoint)) {
      PlayTapParticle(touchedGroundPoint);
      StartWalkingToTouchState(touchedGroundPoint);
      return true;
    }
    return false;
  }
  bool OnGroundTouched(out Vector3 touchGroundPoint) {
    bool result = false;
    touchGroundPoint = Vector3.zero;
    Camera mainCamera = cameraManager.GetCamera();
    Vector2 touchPos = Input.GetTouch(0).position;
    Ray cameraRay = mainCamera.ScreenPointToRay(touchPos);
    RaycastHit hitinfo;
    // Casts against all layers, but the tap counts only if the first collider hit is on the Ground
    // layer, so an object in front of the floor absorbs the tap.
    bool hasGroundHit = Physics.Raycast(cameraRay, out hitinfo, 999f, -1);
    if (hasGroundHit && hitinfo.collider.gameObject.layer == groundLayer) {
      result = true;
      touchGroundPoint = hitinfo.point;
      DisableTotoHeadFollowing();
    }
    return result;
  }

  void PlayTapParticle(Vector3 touchGroundPoint) {
    if (tapEffect != null) {
      // Keeps the effect's own height and takes only the tapped horizontal position.
      touchGroundPoint = Vector3Helper.ModifyY(touchGroundPoint, tapEffect.transform.position.y);
      tapEffect.PlayEffect(touchGroundPoint);
      RoomActivityController.GetController().GetSoundManager().PlayOneShot("tapground",0.2f);
    }
  }
  /// <summary>
  /// Walking ends in StartIdleState, and the idle state's random-animation completion calls back
  /// here, so the pet keeps alternating between wandering and idling.
  /// </summary>
  void StartWalkingState() {
    isPlayingRandomAnimation = false;
    Vector3 destination = GetRandomDestination();
    PetPlayRoomWalkState roomWalkState = CreateWalkingState(destination,StartIdleState);
    roomWalkState.SetWalkingSpeed(randomMoveSpeed);
    petStateMachine.StartState(roomWalkState);
  }
  void StartIdleState() {
    PetPlayRoomIdleState roomIdleState = new PetPlayRoomIdleState();
    roomIdleState.SetRandomAnimations(randomAnimationNode.GetComponents<MoodRandomAnimations>());
    roomIdleState.OnRandomAnimationCompleted += StartWalkingState;
    roomIdleState.OnStartToPlayRandomAnimation += OnStartPlayRandomAnimation;
    petStateMachine.StartState(roomIdleState);
  }
  void StartWalkingToTouchState(Vector3 touchWorldPosition) {
    NavMeshHit navMeshHit;
    // Area mask 1 limits sampling to the first NavMesh area.
    if (NavMesh.SamplePosition(touchWorldPosition, out navMeshHit, 999f, 1)) {
      Vector3 destination = navMeshHit.position;
      // A tap too close to the pet starts nothing, so the pet keeps its current state, although
      // CheckTouchGround still reports the tap as handled.
      if (AssertMinimalWalkingDistance(destination)) {
        PetPlayRoomWalkState roomWalkState = CreateWalkingState(destination, StartIdleState);
        roomWalkState.SetWalkingSpeed(randomMoveSpeed);
        petStateMachine.StartState(roomWalkState);
      }
    }
  }

  bool AssertMinimalWalkingDistance(Vector3 walkingDestination) {
    bool result = false;
    float distance = Vector3.Distance(walkingDestination, petStateMachine.transform.position);
    result = distance >= minimalWalkingDistance;
    return result;
  }

  /// <summary>
  /// Picks a point exactly walkingDistance away on a random bearing and retries until the NavMesh
  /// has a point within walkingDistance of it. With the default of 3, the result can lie up to 6
  /// units from the pet.
  /// </summary>
  Vector3 GetRandomDestination() {
    Vector3 candidatePosition = petStateMachine.transform.position;
    Vector2 randomCircle = GetRandomPointOnCircle(walkingDistance);
    Vector3 movingPoint = new Vector3(randomCircle.x, 0f, randomCircle.y) + candidatePosition;
    NavMeshHit outputHit;
    while (!NavMesh.SamplePosition(movingPoint, out outputHit, walkingDistance, 1)) {
      randomCircle = GetRandomPointOnCircle(walkingDistance);
      movingPoint = new Vector3(randomCircle.x, 0f, randomCircle.y) + candidatePosition;
    }
    candidatePosition = outputHit.position;
    return candidatePosition;
  }
  Vector2 GetRandomPointOnCircle(float radius) {
    Vector2 randomCircle = UnityEngine.Random.insideUnitCircle;
    // Normalizing moves the random point onto the circle's edge, so wander targets sit at the full
    // radius.
    randomCircle.Normalize();
    Vector2 movingPoint = randomCircle * radius;
    return movingPoint;
  }
}
