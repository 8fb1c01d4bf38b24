/*
 * Runs the medicine activity only while the pet is sick, coordinating a bottle, a spoon, the
 * camera and the pet. Dragging the bottle asks to start. The real start waits for the bottle's
 * release and needs it still in the dock state; then the camera zooms, the bottle moves in and the
 * pet walks to its spot. Pouring enables the spoon, and dropping the spoon brings it to the pet to
 * start drinking and the reward. The drink state's completion ends the activity, and Exit undoes
 * the camera, bottle, spoon and dock changes on both completion and cancel.
 */
using UnityEngine;
using System.Collections.Generic;


public class MainRoomMedicineActivity : RoomActivity 
{
	[SerializeField]
	private MainRoomMedicineSpoon spoon;
	[SerializeField]
	private MainRoomMedicineBottle bottle;
	[SerializeField]
	private Camera medicineCamera;
	[SerializeField]
	private Transform petTargetPos;
	[SerializeField]
	private SphereCollider petHeadCollider;

	
	private Pet pet;
	private Dock dock;
	private SceneCameraManager cameraManager;

	private PetDrinkMedicineState drinkMedicineState;

	/// <summary>
	/// Set by OnRefuse so that OnStart does not also wait to start. DoRefuse clears it after
	/// sending the bottle back.
	/// </summary>
	private bool shouldRefuse;



	private void Start() {

		bottle.OnBottleDragged += TryStart;

		RoomActivityController controller = RoomActivityController.GetController();
		pet = controller.GetPet();
		dock = controller.GetDock();
		cameraManager = controller.GetCameraManager();
		
		bottle.OnPourMedicineFinished += OnMedicinePoured;
		spoon.OnReadyToDrink += OnStartDrinkMedicine;
	}



	public override bool AssertMeetsRequirements() {
		bool meetsRequirements = false;
		if( pet.MoodManager.IsInState( MoodStateType.Sick ) ) {
			meetsRequirements = true;
		}
		return meetsRequirements;
	}



	public override void OnRefuse() {
		base.OnRefuse();
		shouldRefuse = true;
		bottle.OnBottleReleased += DoRefuse;
	}



	private void DoRefuse() {
		bottle.FlyBack();
		shouldRefuse = false;
		bottle.OnBottleReleased -= DoRefuse;
	}



	public override void TryStart() {		
		// If another activity is already running, the bottle flies back to the dock instead of
		// starting.
		if (!RoomActivityController.GetController().IsAnyActivityRunning()) {
			base.TryStart();
		} else {
			bottle.FlyBack();
		}
	}



	public override void OnStart() {
		// base.OnStart is deferred to DoStart, which runs when the bottle is released.
		if (!shouldRefuse) {			
			bottle.OnBottleReleased += DoStart;
		}
	}

	private void DoStart() {
		// A release while the bottle is out of the dock state returns early and stays subscribed,
		// so the next release tries again.
		if (bottle.State != MedicineBottleState.InDock) {
			return;
		}		
		base.OnStart();
		dock.FlipButton();
		dock.SetLock(true);
		// The spoon starts moving only after the camera finishes zooming in; Exit removes this
		// handler.
		cameraManager.OnCameraZoomIn += spoon.MoveIn;
		cameraManager.MoveTo( medicineCamera );
		bottle.MoveIn();
		GoToMedicinePosition();
		bottle.OnBottleReleased -= DoStart;
	}



	private void GoToMedicinePosition() {
		PetNavWalkToState walkToState = new PetNavWalkToState();
		walkToState.SetWalkingDestination( petTargetPos.position );
		walkToState.OnCompleted += StartReadyForMedicineAction;
		pet.stateMachine.StartState( walkToState );
	}



	private void StartReadyForMedicineAction() {
		pet.GetNavMeshAgent().Stop();
		bottle.OnReady();
		drinkMedicineState = new PetDrinkMedicineState();
		drinkMedicineState.SetPosition( petTargetPos );
		// The drink state's completion is what finishes the whole activity through OnComplete.
		drinkMedicineState.OnCompleted += OnComplete;
		pet.stateMachine.StartState( drinkMedicineState );
	}



	private void OnMedicinePoured() {		
		spoon.EnableDrag();
		spoon.OnSpoonDragged += OnSpoonDragged;	
		pet.Attach( petHeadCollider.transform, PetAttachPointType.Head, petHeadCollider.transform.localPosition, new Quaternion() );		
	}



	private void OnSpoonDragged() {
		spoon.OnSpoonDragged -= OnSpoonDragged;
		bottle.MoveOut();
	}


	private void OnStartDrinkMedicine() {
		drinkMedicineState.StartDrinkMedicine();
		GiveOneTimeReward();
	}



	protected override void OnComplete() {
		pet.ThinkingController.HandleOnActivityCompleted( RoomActivityType.Medicine );
		base.OnComplete();	
		Exit();
	}



	protected override void OnCancel() {
		base.OnCancel();
		Exit();
	}



	private void Exit() {
		cameraManager.OnCameraZoomIn -= spoon.MoveIn;

		cameraManager.Reset();
		bottle.GoBack();
		bottle.Reset();
		spoon.Reset();
		dock.FlipButton();
		dock.SetLock(false);
	}



	protected override void GiveOneTimeReward() {
		List<MoodDataObj> list = new List<MoodDataObj>();
		foreach( MoodDataObj reward in GetActivityData().GetRewards() ) {
			MoodDataObj obj = new MoodDataObj( reward.name, reward.value );
			list.Add( obj );
			PetMoodStateMachine stateMachine;
			// For example, a reward of 4 with a current mood of 1 gives 3, and a reward of 2 with
			// a current mood of 3 clamps to 0. Happiness rewards and moods without a state machine
			// are given unchanged.
			if( obj.name != Moods.Happiness && pet.MoodManager.GetStateMachine( obj.name, out stateMachine ) ) {
				obj.value = Mathf.Clamp( obj.value - stateMachine.moodData.value, 0, 5 );
			}
		}
		RewardManager.GetRewardManager().GiveReward( list );
	}
}
