/*
 * Runs the pet across a bridge as a room activity. Start moves the pet to enterPoint under the
 * bridge's parent. OnStart locks the dock, disables the NavMesh obstacle so the path is open, runs
 * the pet to exitPoint and shakes the bridge. When the pet arrives, the obstacle returns, the dock
 * unlocks and shows, the map moves in and the activity completes.
 */
using UnityEngine;

public class PlayRoomBridge : RoomActivity 
{
	[SerializeField]
	Animator bridgeAnimator;

	[SerializeField]
	NavMeshObstacle bridgeObstacle;

	[SerializeField]
	Transform enterPoint;

	[SerializeField]
	Transform exitPoint;

	Pet pet;
	Dock dock;
	UIMap map;

	public override void Start ()
	{
		RoomActivityController roomActivityController = RoomActivityController.GetController();
		pet = roomActivityController.GetPet();
		dock = roomActivityController.GetDock();
		map = roomActivityController.GetMap();

		PositionPet();
	}

	void PositionPet ()
	{
		Transform petTransform = pet.transform;
		petTransform.parent = transform.parent;
		petTransform.position = enterPoint.position;
		petTransform.rotation = enterPoint.rotation;
	}

	public override void OnStart ()
	{
		base.OnStart();

		dock.SetLock(true);

		OpenBridgeEntrance();
		StartPetState();
		bridgeAnimator.Play("BridgeShakes");
	}
	

	void StartPetState ()
	{
		PetPlayRoomRunState state = new PetPlayRoomRunState();
		state.SetWalkingDestination(exitPoint.position);
		state.OnCompleted += CompleteActivity;
		pet.stateMachine.StartState(state);
	}

	void CompleteActivity ()
	{
		CloseBridgeEntrance();

		dock.SetLock(false);
		map.MoveIn();
		RoomActivityController.GetController().GetDock().ShowDock();
		base.OnComplete();
	}

	/// <summary>
	/// Empty override: cancel requests are ignored, so the crossing always finishes.
	/// </summary>
	public override void TryCancel ()
	{

	}

	void OpenBridgeEntrance ()
	{
		ToggleBridgeObstacle(false);
	}

	void CloseBridgeEntrance ()
	{
		ToggleBridgeObstacle(true);
	}

	void ToggleBridgeObstacle (bool isEnabled)
	{
		bridgeObstacle.enabled = isEnabled;
	}

}
