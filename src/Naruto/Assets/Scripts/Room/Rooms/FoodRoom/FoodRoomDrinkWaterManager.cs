/*
 * Runs the drink-water activity started by tapping the bottle while no activity runs. The pet runs
 * to PetTargetPosition, takes its rotation and enters a drink state heading to
 * PetDrinkWaterPosition. Once that state reports it is ready, holding the bottle makes the pet
 * drink and the water flow, and releasing anywhere pauses both. The camera moves in and the dock
 * is closed, flipped and locked meanwhile. TryCancel ends the drink and waits for the drink state
 * to finish. OnExit then stops the water, resets the camera and sends the pet back, and arrival
 * runs OnComplete, which restores the obstacle and dock.
 */
using UnityEngine;

public class FoodRoomDrinkWaterManager : RoomActivity {
    [SerializeField]
    Camera drinkWaterCamera;
    [SerializeField]
    UnityInputDetectorBehaviour WaterBottleInputDetector;
    [SerializeField]
    FoodRoomWaterBottle waterBottle;
    [SerializeField]
    Transform PetTargetPosition;
    [SerializeField]
    Transform PetDrinkWaterPosition;
    [SerializeField]
    Transform PetOriginalPosition;
    [SerializeField]
    NavMeshObstacle waterObstacle;

    RoomActivityController activityController;
    Pet pet;
    Dock dock;
    SceneCameraManager cameraManager;

    PetBaseState curState;

	/// <summary>
	/// Set on the first touch-to-drink so TryCancel knows whether to give the one-time reward.
	/// </summary>
	bool waterDrinked;

	/// <summary>
	/// Makes TryCancel act once per run; OnStart clears it.
	/// </summary>
	bool isCanceling;

	public override void Start () {
		activityController = RoomActivityController.GetController();
		pet = activityController.GetPet();
		dock = activityController.GetDock();
		cameraManager = activityController.GetCameraManager();

        WaterBottleInputDetector.OnTouchAndRelease += OnWaterBottleTouched;
    }
    
    void OnWaterBottleTouched(UnityInputDetectorTouch touch) {
		if (!activityController.IsAnyActivityRunning())
		{
			TryStart();
        }
    }

    public override void OnStart() {
		isCanceling = false;
        
        // Bottle taps are ignored during the activity and re-subscribed in OnExit.
        WaterBottleInputDetector.OnTouchAndRelease -= OnWaterBottleTouched;
        base.OnStart();
		waterObstacle.enabled = false;
        StartPetReaction();
        dock.CloseDock();
        dock.FlipButton();
		dock.SetLock(true);
        
        cameraManager.MoveTo(drinkWaterCamera, 2f);

		waterDrinked = false;
    }

    public override void TryCancel() {
        // drink end
		if (!isCanceling)
		{
			 
			isCanceling = true;
			 
	        WaterBottleInputDetector.OnTouch -= OnStartDrinkWater;
	        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnDrinkWaterEnd;
	         
			// curState is null while the pet is still running to the bottle, and a cancel then
			// exits at once.
			if (curState != null)
			{
				PetDrinkWaterState state = curState as PetDrinkWaterState;
				state.EndDrink();
	            state.OnDrinkStart -= OnReadyToDrinkWater;
	            // OnCancel waits for the drink state to finish after EndDrink.
	            state.OnCompleted += OnCancel;
				 
				if (waterDrinked)
				{
					GiveOneTimeReward();
				}
			}
			else
			{
				OnCancel();
			}
		}
    }

    public override void Update() {
        if (!Application.isEditor) {
            // On devices, flowing water with no finger on screen is stopped here as well as in
            // OnDrinkWaterEnd.
            if (Input.touchCount == 0 && waterBottle.IsWaterComingOut()) {
                waterBottle.StopWater();
            }
        }
    }

    protected override void OnCancel() {
        OnExit();
    }

    void OnExit() {
        if (waterBottle.IsWaterComingOut()) {
            waterBottle.StopWater();
        }
        GoBack();
        LeanTween.cancel(cameraManager.gameObject);
        cameraManager.Reset(2f);
        curState = null;
        WaterBottleInputDetector.OnTouchAndRelease += OnWaterBottleTouched;
    }

    public void StartPetReaction() {
        PetNavRunToState walkTowardsNorthWall = new PetNavRunToState();
        walkTowardsNorthWall.SetWalkingDestination(PetTargetPosition.position);
        walkTowardsNorthWall.SetRotation(false);
        walkTowardsNorthWall.OnCompleted += OnDrinkStart;
        pet.stateMachine.StartState(walkTowardsNorthWall);
    }

    void OnDrinkStart() {
        pet.transform.rotation = PetTargetPosition.rotation;
        PetDrinkWaterState state = new PetDrinkWaterState();
        state.SetWalkTarget(PetDrinkWaterPosition);
        state.OnDrinkStart += OnReadyToDrinkWater;
        curState = state;
        pet.stateMachine.StartState(state);
    }

    void OnReadyToDrinkWater() {
        PetDrinkWaterState state = curState as PetDrinkWaterState;
        state.OnDrinkStart -= OnReadyToDrinkWater;
        WaterBottleInputDetector.OnTouch += OnStartDrinkWater;
    }

    void OnStartDrinkWater(UnityInputDetectorTouch touch) {
        PetDrinkWaterState state = curState as PetDrinkWaterState;
        state.DrinkWater();
        waterBottle.OnDrink();
		waterDrinked = true;
        // Subscribed per touch and removed on the release, or in TryCancel if the cancel comes
        // first.
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnDrinkWaterEnd;
        
    }
    void OnDrinkWaterEnd(UnityInputDetectorTouch touch) {
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnDrinkWaterEnd;
        PetDrinkWaterState state = curState as PetDrinkWaterState;
        state.PauseDrink();
        waterBottle.OnDrinkEnd();
    }

    void GoBack() {
        PetNavRunToState walkForReturn = new PetNavRunToState();
        walkForReturn.SetWalkingDestination(PetOriginalPosition.position);
        walkForReturn.SetRotation(false);
        // Arrival back at PetOriginalPosition is what completes the activity.
        walkForReturn.OnCompleted += OnComplete;
        pet.stateMachine.StartState(walkForReturn);
    }

    protected override void OnComplete() {
        waterObstacle.enabled = true;
        // Undoes the FlipButton and SetLock(true) from OnStart.
        dock.FlipButton();
        dock.SetLock(false);
        base.OnComplete();
    }

}
