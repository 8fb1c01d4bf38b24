using UnityEngine;

/// <summary>
/// Drives one mouse round: release from the dock, winding, running, the chase, then the reward.
/// </summary>
public class PlayRoomMouseActivity : RoomActivity {
	// Target mouse
	[SerializeField] private PlayRoomMouse mouse;
	// Target mouse position generater
	[SerializeField] private PlayRoomMouseRunningRandomPosition mouseRandomPositionGenerater;
	// Target node of toto's random animation
	[SerializeField] private Transform randomAnimationNode;
	// Target where mouse wind up
	[SerializeField] private Transform windingUpTarget;
	// Target where mouse start run
	[SerializeField] private Transform runningStartTarget;
	// Reward manager of playroom mouse
	private PlayRoomMouseRewardManager rewardManager;
	// Whether this activity is canceled by other events.
	private bool isCanceled = false;
    // Pet idle position
    [SerializeField] private Vector3 totoIdlePos = new Vector3(0.5f, 0.36f, -1.42f);

    void Awake () {
        rewardManager = PlayRoomMouseRewardManager.GetManager();

        // Subscribed in Awake so that no mouse or dock event is missed once the activity starts.
        mouse.GetDockItem().OnItemReleased += OnMouseItemReleased;
        mouse.onWindingUpComplete += OnWindingUpComplete;
        mouse.onMovedToRunningStartPointComplete += OnMouseStartRunning;
        mouse.onRunningComplete += OnMouseRunningComplete;
        mouse.onCanceledBeforeRunning += OnMouseCanceledBeforeRunning;
	}

	public override void Start () {
		// Set position generater
		mouse.SetRandomPositionGenerater(mouseRandomPositionGenerater);
	}
	
	// Start method
	public override void OnStart () {
		base.OnStart();

        // Mouse appears besides the winding up point
        mouse.MoveToWindingUpPoint(windingUpTarget, 0.8f);
		
		// Pet play
        PetPlayRoomLookAtMouseState lookAtMouse = new PetPlayRoomLookAtMouseState(totoIdlePos);
		RoomActivityController.GetController().GetPet().stateMachine.StartState(lookAtMouse);

		// Reset dock
		RoomActivityController.GetController().GetDock().FlipButton();
		// The dock stays locked for the whole activity. ActivityEnd flips the button back and
		// unlocks it.
		RoomActivityController.GetController().GetDock().SetLock(true);

		// Reset on each start so TryCancel works once per round.
		isCanceled = false;
	}

	// Method called when this activity is refused because pet is unsatisfied.
	public override void OnRefuse() {
		mouse.GetDockItem().FlyBackToDock();
	}

	public override void TryCancel() {
		// Guards against cancelling the mouse twice when cancel requests repeat.
		if (!isCanceled) {
			isCanceled = true;
			mouse.Cancel();
		}
	}

	// Update is called once per frame
	public override void Update () {
	}

	// Call back when mouse item is released from dock
	void OnMouseItemReleased() {
        TryStart();
	}

	// Called when activity ends.
	void ActivityEnd() {
		// Reset dock
		RoomActivityController.GetController().GetDock().FlipButton();
		RoomActivityController.GetController().GetDock().SetLock(false);
		OnCancel();
	}

	#region Mouse Runing
	// Call back
	void OnMouseCanceledBeforeRunning() {
		mouse.GetDockItem().Respawn();
		// The mouse goes back to the dock before the activity ends.
		ActivityEnd();
	}

	// Call back
	void OnWindingUpComplete() {
		// Move mouse to running start point
		mouse.MoveToRunningStartPoint(runningStartTarget, 0.9f);
	}

	// Call back
	void OnMouseRunningComplete() {
		// Notify pet that mouse stopped running
		RoomActivityController.GetController().GetPet().SendMessage("OnAnimationEvent", "OnMouseStopRunning");
	}

	// Call back.
	void OnMouseStartRunning() {
		// Pet play
        PetPlayRoomChasingMouse chasingMouse = new PetPlayRoomChasingMouse(mouse.ChasingTarget, mouse.transform, mouse.LookingAtTarget);
		chasingMouse.onPounceMouseEnd += OnMousePounced;
		chasingMouse.OnCompleted += ChasingMouseComplete;
		RoomActivityController.GetController().GetPet().stateMachine.StartState(chasingMouse);
	}

	// Called when mouse is pounced
	void OnMousePounced() {
		// Completion is reported before the reward is given and the mouse is hidden.
		RoomActivityController.GetController().GetPet().ThinkingController.HandleOnActivityCompleted(RoomActivityType.Mouse);

		// Give reward
		rewardManager.OnMouseCatch();
		// Mouse disappear
		mouse.Disappear();
	}

	// Event listener of chasing mouse action
	void ChasingMouseComplete() {
		mouse.GetDockItem().Respawn();
        ActivityEnd();
	}
	#endregion

}
