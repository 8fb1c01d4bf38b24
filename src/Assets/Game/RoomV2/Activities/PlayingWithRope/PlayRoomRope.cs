/*
 * Drives the rope-jumping room activity as a small state machine held in the private RopeState
 * field. OnStart locks the dock, moves the camera, parents the pet to this object and sends it
 * running to the rope while the rope controller prepares. Whichever of "pet arrived" and "rope
 * prepared" happens second moves the state to TotoAndRopeReady. A touch then starts the spin and
 * the pet's jumping state, which receives rope-area and touch events through the private events
 * while the state is Jumping; when that state completes, the pet falls and returns to ready.
 * Cancelling before jumping, the controller reporting a stop, or a fall that ends after a cancel
 * all finish in CompleteActivity, which undoes OnStart's setup.
 */
using UnityEngine;

public class PlayRoomRope : RoomActivity {
  private delegate void PlayRoomRopeHandler(PlayRoomRope rope);
  /// <summary>
  /// These events are assigned rather than added to, in StartTotoJumping, so each jump replaces the
  /// previous handlers; ShowTotoFallDown clears them.
  /// </summary>
  private event PlayRoomRopeHandler OnRopeAreaEnter;
  private event PlayRoomRopeHandler OnRopeAreaExit;
  private event PlayRoomRopeHandler OnRopeTouched;

  [SerializeField]
  private Camera ropeCamera;
  [SerializeField]
  private Transform ropePositionEnter;
  [SerializeField]
  private PlayRoomRopeController ropeController;
  [SerializeField]
  private PlayRoomRopeBirdController ropeBirdController;
  [SerializeField]
  private UnityInputDetectorBehaviour ropeInputDetector;

  private RoomActivityController activityController;
  private Dock dock;
  private Pet pet;
  private PetStateMachine petStateMachine;
  private RopeState state;

  /// <summary>
  /// Hooks up the rope controller callbacks and keeps the touch collider disabled until OnStart
  /// enables it.
  /// </summary>
  public override void Start() {
    activityController = RoomActivityController.GetController();
    dock = activityController.GetDock();
    pet = activityController.GetPet();
    petStateMachine = pet.stateMachine;
    ropeController.OnRopePrepared += OnRopePrepared;
    ropeController.OnRopeBottomAreaEnter += OnRopeBottomAreaEnter;
    ropeController.OnRopeBottomAreaExit += OnRopeBottomAreaExit;
    ropeController.OnRopeStopped += OnRopeStopped;
    ropeBirdController.FlyOutBirdImmediately();
    DisableInputDetectorCollider();
    ropeInputDetector.OnTouch += OnTouch;
  }

  private void OnTouch(UnityInputDetectorTouch touch) {
    // Touches in any state other than the two below are ignored.
    switch (state) {
      case RopeState.TotoAndRopeReady:
        StartTotoJumping();
        ropeController.StartSpinning();
        break;
      case RopeState.Jumping:
        if (OnRopeTouched != null) {
          OnRopeTouched(this);
        }
        ropeBirdController.JumpBird();
        break;
    }
  }

  /// <summary>
  /// Before the jump, cancelling hides everything and completes at once. While Jumping, it only
  /// stops the spin. While falling, it defers completion to OnFallDownComplete.
  /// </summary>
  public override void TryCancel() {
    switch (state) {
      case RopeState.TotoGoingTo:
      case RopeState.TotoReady:
      case RopeState.TotoAndRopeReady:
        ropeController.HideRope();
        ropeBirdController.FlyOutBird();
        CompleteActivity();
        break;
      case RopeState.Jumping:
        ropeController.StopSpinning();
        break;
      case RopeState.FallingDown:
        ropeController.HideRope();
        ropeBirdController.FlyOutBird();
        // Marking the state as Cancelling makes OnFallDownComplete finish the activity instead of
        // returning to ready.
        this.SetState(RopeState.Cancelling);
        break;
    }
  }

  /// <summary>
  /// Undoes OnStart's setup: it returns the dock, input collider and camera, and parents the pet
  /// back to the activity controller.
  /// </summary>
  private void CompleteActivity() {
    this.SetState(RopeState.Idle);
    this.dock.FlipButton();
    this.dock.SetLock(false);
    DisableInputDetectorCollider();
    this.activityController.GetCameraManager().Reset();
    this.pet.transform.parent = this.activityController.transform;
    base.OnComplete();
  }

  public override void OnStart() {
    base.OnStart();
    this.dock.CloseDock();
    this.dock.FlipButton();
    this.dock.SetLock(true);
    EnableInputDetectorCollider();
    this.activityController.GetCameraManager().MoveTo(this.ropeCamera);
    // Parenting the pet here makes AlignPet's local rotation relative to this object.
    this.pet.transform.parent = base.transform;
    MoveTotoToRope();
    this.PrepareRope();
    this.ropeBirdController.FlyInBird();
  }

  /// <summary>
  /// The parameter shadows the field, so the comparison uses this.state for the stored value.
  /// </summary>
  private bool AssertState(RopeState state) {
    bool result = this.state == state;
    return result;
  }

  private void SetState(RopeState state) {
    this.state = state;
  }

  private void EnableInputDetectorCollider() {
    ToggleInputDetectorCollider(true);
  }

  private void DisableInputDetectorCollider() {
    ToggleInputDetectorCollider(false);
  }

  private void ToggleInputDetectorCollider(bool enabled) {
    this.ropeInputDetector.collider.enabled = enabled;
  }

  private void PrepareRope() {
    this.ropeController.Prepare();
  }

  private void OnRopePrepared(PlayRoomRopeController ropeController) {
    // If the rope finishes before the pet arrives, nothing changes here; OnTotoReady reads
    // IsRopePrepared instead.
    if (this.AssertState(RopeState.TotoReady)) {
      this.SetState(RopeState.TotoAndRopeReady);
    }
  }

  private void OnRopeBottomAreaEnter(PlayRoomRopeController ropeController) {
    // Rope-area changes are forwarded only while Jumping and while a jumping state's handler is
    // attached.
    if (this.AssertState(RopeState.Jumping) && this.OnRopeAreaEnter != null) {
      this.OnRopeAreaEnter(this);
    }
  }

  private void OnRopeBottomAreaExit(PlayRoomRopeController ropeController) {
    if (this.AssertState(RopeState.Jumping) && this.OnRopeAreaExit != null) {
      this.OnRopeAreaExit(this);
    }
  }

  private void OnRopeStopped(PlayRoomRopeController ropeController) {
    this.ropeController.HideRope();
    this.ropeBirdController.FlyOutBird();
    CompleteActivity();
  }

  private void MoveTotoToRope() {
    this.SetState(RopeState.TotoGoingTo);
    PetPlayRoomRunState petRoomRunState = new PetPlayRoomRunState();
    petRoomRunState.SetWalkingDestination(this.ropePositionEnter.position);
    petRoomRunState.EnableRotateBehaviour(this.ropePositionEnter);
    petRoomRunState.OnCompleted += OnTotoReady;
    this.petStateMachine.StartState(petRoomRunState);
  }

  private void OnTotoReady() {
    bool ropeIsPrepared = this.ropeController.IsRopePrepared();
    RopeState nextState = ropeIsPrepared ? RopeState.TotoAndRopeReady : RopeState.TotoReady;
    this.SetState(nextState);
    AlignPet();

    PetPlayRoomRopeIdleState roomIdleState = new PetPlayRoomRopeIdleState();
    this.petStateMachine.StartState(roomIdleState);

  }

  private void AlignPet() {
    //fix rotation in LocalSpace
    Transform petTransform = pet.transform;
    Vector3 rot = petTransform.localRotation.eulerAngles;
    // Sets the local yaw to 90 degrees and keeps pitch and roll.
    petTransform.localRotation = Quaternion.Euler(rot.x, 90, rot.z);
  }

  private void StartTotoJumping() {
    this.SetState(RopeState.Jumping);
    PetPlayRoomRopeJumpingState jumpingState = new PetPlayRoomRopeJumpingState();
    jumpingState.OnCompleted += this.ShowTotoFallDown;
    this.OnRopeAreaEnter = new PlayRoomRopeHandler(jumpingState.RopeEnter);
    this.OnRopeAreaExit = new PlayRoomRopeHandler(jumpingState.RopeExit);
    this.OnRopeTouched = new PlayRoomRopeHandler(jumpingState.Jump);
    this.petStateMachine.StartState(jumpingState);
  }

  private void ShowTotoFallDown() {
    // Cleared so that rope events and touches during the fall no longer reach the finished jumping
    // state.
    this.OnRopeAreaEnter = null;
    this.OnRopeAreaExit = null;
    this.OnRopeTouched = null;
    this.SetState(RopeState.FallingDown);
    PetPlayRoomRopeFallDownState fallDownState = new PetPlayRoomRopeFallDownState();
    fallDownState.OnCompleted += this.OnFallDownComplete;
    this.petStateMachine.StartState(fallDownState);
    this.ropeController.ShowRopeHit();
    RoomActivityController.GetController().GetSoundManager().PlayOneShot("totofallbyrope",1f);
  }

  private void OnFallDownComplete() {
    // Falls that end in any other state change nothing.
    switch (state) {
      case RopeState.FallingDown:
        this.SetState(RopeState.TotoAndRopeReady);
        break;
      case RopeState.Cancelling:
        this.CompleteActivity();
        break;
    }
  }

  private enum RopeState {
    Idle,
    TotoGoingTo,
    TotoReady,
    TotoAndRopeReady,
    Jumping,
    FallingDown,
    Cancelling
  }
}
