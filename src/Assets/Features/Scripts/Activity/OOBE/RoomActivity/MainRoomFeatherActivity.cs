/*
 * Runs the feather tickle activity. Releasing the feather from the dock asks the activity to
 * start; the pet then walks to petTargetPos, and a PetTickleState runs with feather and
 * tickle-area events relayed into it until it completes or is cancelled. Touching the feather
 * cancels any pending timeout, and releasing it schedules OnCancel after cancelTime seconds. Head
 * limits and the dock lock are changed on start and restored in OnExit, which both completion and
 * cancel go through; OnExit also resubscribes TryStart so the feather can start the activity
 * again.
 */
using UnityEngine;

public class MainRoomFeatherActivity : RoomActivity
{
	[SerializeField]
	private MainRoomFeather 			feather;
	
	[SerializeField]
	private Transform					petTargetPos;
	
	[SerializeField]
	private Camera 						activityCamera;
	
	[SerializeField]
	private MainRoomFeatherTickleArea 	tickleArea;
	
	private Pet 						pet;
	
	private Dock 						dock;
	
	private SceneCameraManager			cameraManager;
	
	private PetTickleState 				curTickleState;
	
	private float 						headSpeedBackup;
	
	private float 						headAngleBackup;
	
	[SerializeField]
	private float 						cancelTime = 10f;
	
	private bool						headFollow;

	public override void Start ()
	{
		// Subscribed here and removed in TryStart, so only the first release starts the activity;
		// OnRefuse and OnExit subscribe it again.
		feather.OnFeatherReleased 		+= TryStart;
		
		feather.OnFeatherReady 			+= MoveCamera;
		
		feather.SetTickleArea(tickleArea);
		
		feather.LookAtFeather 			+= OnFeatherTouch;
		feather.StopDragFeather 		+= OnFeatherRelease;
		
		RoomActivityController controller = RoomActivityController.GetController();
		
		pet 					= controller.GetPet();
		dock 					= controller.GetDock();
		cameraManager 			= controller.GetCameraManager();
	}
	
	void OnFeatherRelease (MainRoomFeather feather)
	{
		// Counted from each release: if the feather is not touched again within cancelTime
		// seconds, OnCancel ends the activity.
		Invoke("OnCancel", cancelTime);
	}
	
	void OnFeatherTouch (MainRoomFeather feather)
	{
		// Cancels every pending Invoke on this component, including the timeout scheduled on
		// release or in OnStart.
		CancelInvoke();
	}
	
	public override void TryStart ()
	{
		base.TryStart();
		feather.OnFeatherReleased -= TryStart;
	}
	
	public override void OnStart ()
	{
		base.OnStart();
		
		// Saved so OnExit can restore the head limits that StartTickleAction overrides.
		headAngleBackup 			= pet.HeadController.GetMaxHeadAngle();
		headSpeedBackup 			= pet.HeadController.GetHeadFollowingSpeed();
		
		dock.FlipButton();
		dock.SetLock(true);
		
		feather.MoveIntoPlace();
		GoToTicklePosition();
		
		// Cancels the activity if the player does nothing for cancelTime seconds after it starts.
		Invoke("OnCancel", cancelTime);
	}
	
	public override void OnRefuse ()
	{
		base.OnRefuse();
		feather.FlyBackToDock();
		
		// Listening again lets a later release from the dock retry the activity.
		feather.OnFeatherReleased += TryStart;
	}
	
	void GoToTicklePosition ()
	{
		PetNavRunToState state = new PetNavRunToState();
		state.SetWalkingDestination(petTargetPos.position);
		// The tickle state begins only after the pet reaches petTargetPos.
		state.OnCompleted += StartTickleAction;
		pet.stateMachine.StartState(state);
	}
	
	void StartTickleAction ()
	{
		tickleArea.AttachToPet();
		
		tickleArea.OnHitTickleArea += OnTickleAreaEvent;
		
		curTickleState = new PetTickleState();
		
		curTickleState.SetPetStandPosition(petTargetPos);
		
		curTickleState.OnPetReady 	+= tickleArea.OnPetReady;
		curTickleState.OnPetRollOver 	+= feather.GoBack;
		curTickleState.OnPetRollOver 	+= tickleArea.PlayExplodeParticle;
		curTickleState.OnCompleted 	+= OnComplete;
		
		feather.LookAtFeather 			+= LookAtFeather;
		feather.StopLookAtFeather		+= StopLookAtFeather;
		feather.OnFeatherEnterWeakPoint += OnFeatherEnterWeakPoint;
		feather.OnFeatherExitWeakPoint 	+= OnFeatherExitWeakPoint;
		feather.OnFeatherReleasedInTheScene += OnFeatherReleased;
		feather.OnFeatherStopped 		+= OnFeatherStopped;
		
		pet.stateMachine.StartState(curTickleState);
		
		// The wider angle and faster speed let the head track the feather, which it starts doing
		// only when LookAtFeather fires.
		pet.HeadController.SetMaxHeadAngle(90f);
		pet.HeadController.SetHeadFollowingSpeed(2f);
		pet.HeadController.SetLockHead(false);
		pet.HeadController.SetLockEyes(false);
		pet.HeadController.StopFollowingTarget();
	}
	
	void StopLookAtFeather (MainRoomFeather feather)
	{
		headFollow = false;
		pet.HeadController.StopFollowingTarget();
	}
	
	void LookAtFeather (MainRoomFeather feather)
	{
		// headFollow stops repeated LookAtFeather events from restarting FollowTarget; these fire
		// every checked frame while the feather is outside the tickle area.
		if (!headFollow)
		{
			headFollow = true;
			pet.HeadController.FollowTarget(feather.transform);
		}
	}
	
	void RemoveAction ()
	{
		// Reattaching here also picks a new random weak point before the handlers are
		// unsubscribed.
		tickleArea.AttachToPet();
		
		tickleArea.OnHitTickleArea -= OnTickleAreaEvent;
		
		feather.LookAtFeather 		-= LookAtFeather;
		feather.StopLookAtFeather 	-= StopLookAtFeather;
		feather.OnFeatherEnterWeakPoint -= OnFeatherEnterWeakPoint;
		feather.OnFeatherExitWeakPoint 	-= OnFeatherExitWeakPoint;
		feather.OnFeatherReleasedInTheScene -= OnFeatherReleased;
		feather.OnFeatherStopped 	-= OnFeatherStopped;
	}
	
	void OnFeatherReleased ()
	{
		tickleArea.OnExitWeakPoint();
		curTickleState.OnTickleEnd();
	}
	
	void OnFeatherStopped ()
	{
		tickleArea.OnExitWeakPoint();
		curTickleState.OnTickleEnd();
	}
	
	void OnFeatherEnterWeakPoint ()
	{
		curTickleState.OnEnterWeakPoint();
		feather.OnEnterWeakPoint();
		tickleArea.OnEnterWeakPoint();
	}
	
	void OnFeatherExitWeakPoint ()
	{
		curTickleState.OnExitWeakPoint();
		feather.OnExitWeakPoint();
		tickleArea.OnExitWeakPoint();
	}
	
	void OnTickleAreaEvent (TickleAreaType tickleArea)
	{
		curTickleState.OnTickleArea(tickleArea);
	}
	
	void MoveCamera ()
	{
		cameraManager.MoveTo(activityCamera);
	}
	
	protected override void OnComplete ()
	{
		// Stops the pending timeout so OnCancel cannot fire after the activity has completed.
		base.CancelInvoke();
		OnExit();
		base.OnComplete();
	}
	
	protected override void OnCancel ()
	{
		base.CancelInvoke();
		OnExit();
		feather.GoBack();
		base.OnCancel();
	}
	
	void OnExit ()
	{
		RemoveAction();
		cameraManager.Reset();
		tickleArea.DetachFromPet();
		
		feather.OnFeatherReleased += TryStart;
		
		pet.HeadController.SetMaxHeadAngle(headAngleBackup);
		pet.HeadController.SetHeadFollowingSpeed(headSpeedBackup);
		
		pet.HeadController.SetLockHead(true);
		pet.HeadController.SetLockEyes(true);
		
		GiveOneTimeReward();
		
		// Undoes the flip and lock from OnStart only while the dock is still locked, so the button
		// is not flipped twice.
		if (dock.IsLocked())
		{
			dock.FlipButton();
			dock.SetLock(false);
		}
	}
}
