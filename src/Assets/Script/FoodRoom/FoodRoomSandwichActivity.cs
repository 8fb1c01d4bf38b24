/*
 * Runs the sandwich activity by tying the sandwich container, ingredient clips, plate, bread
 * basket and condiments to the pet's state machine. A touch on the start detector calls TryStart
 * when no other activity runs. OnStart moves the camera, locks the dock, runs the pet to its spot
 * and sits it, and the sitting pet triggers sandwich.Ready. Container events then switch the pet
 * between waiting, excited and eating states. After eating, the activity either resets for another
 * round or cancels. Cancelling sends the pet back, and GoBack's completion runs OnComplete, which
 * unlocks the dock. isCanceling stops new pet states from starting after a cancel.
 */
using UnityEngine;

public class FoodRoomSandwichActivity : RoomActivity
{
	[SerializeField]
	private UnityInputDetectorBehaviour gameStartDetector;

	[SerializeField]
	private Camera sandwichCamera;
	
	[SerializeField]
	private FoodRoomSandwichContainer sandwich;

	[SerializeField]
	private FoodRoomIngredientManager ingredientManager;

	[SerializeField]
	private Transform petMovePosition;

	[SerializeField]
	private Transform petSitPosition;

	[SerializeField]
	private Transform PetReturnPosition;

	[SerializeField]
	private FoodRoomSandwichPlate plate;

	[SerializeField]
	private FoodRoomBasketBread breadInBasket;

	[SerializeField]
	private FoodRoomCondiment[] condiments;

	[SerializeField]
	private NavMeshObstacle sandiwchObstacle;

	private RoomActivityController activityController;
	private Pet pet;
	private Dock dock;
	private SceneCameraManager cameraManager;
	private PetExcitWaitSandwichState waitState;
	/// <summary>
	/// Saved in PetSit before the head is limited to 45 degrees, and restored in OnExit.
	/// </summary>
	private float originFollowAngle;
	/// <summary>
	/// Set by TryCancel and cleared by OnStart; it makes a repeated cancel do nothing and blocks
	/// new wait, follow and eat states.
	/// </summary>
	private bool isCanceling;
	private Transform petFollowTarget;

	// Use this for initialization
	void Start ()
	{
		activityController = RoomActivityController.GetController();
		pet = activityController.GetPet();	
		dock = activityController.GetDock();
		cameraManager = activityController.GetCameraManager();

		gameStartDetector.OnTouchAndRelease += this.OnTouch;

		sandwich.OnSandwichInPlace += this.OnSandwichInPlace;
		sandwich.OnSandwichReady += this.OnSandwichMade;
		sandwich.OnSandwichEaten += this.EatSandwich;

		ingredientManager.OnIngredientDrag += this.StartFollowIngredient;
		ingredientManager.OnIngredientReleased += this.StopFollow;
		ingredientManager.OnIngredientEaten += this.EatIngredient;
		ingredientManager.OnIngredientPut += this.MakePlateDirty;
		ingredientManager.SetPet(pet);

		plate.OnPlateClean += this.OnPlateClean;
		// Dragging the bottom bread notifies the plate as well as turning the pet's eyes to the
		// bread.
		breadInBasket.OnBottomBreadDragged += plate.OnBreadDragged;
		breadInBasket.OnBottomBreadDragged += OnBreadDrag;
		breadInBasket.OnTopBreadDragged += OnBreadDrag;

		foreach(FoodRoomCondiment condiment in condiments)
		{
			condiment.OnCondimentDragged += this.OnCondimentDragged;
		}

		sandiwchObstacle.enabled = true;
	}

	void OnBreadDrag(Transform bread)
	{
		petFollowTarget = bread;
		StartPetEyesFollow();
	}

	void OnTouch(UnityInputDetectorTouch touch)
	{
		if (activityController.IsAnyActivityRunning() == false)
		{
			TryStart();
		}
	}

    public override void OnStart()
    {
        isCanceling = false;
		Collider gameStartCollider = gameStartDetector.gameObject.GetComponent<Collider>();
		// The start collider stays off during the activity, so a touch can't restart it; OnExit
		// enables it again.
		gameStartCollider.enabled = false;
        base.OnStart();

		cameraManager.MoveTo(sandwichCamera);
		dock.CloseDock();
		dock.FlipButton();
		dock.SetLock(true);

		breadInBasket.DisableCollider();

		foreach(FoodRoomCondiment condiment in condiments)
		{
			condiment.Disable();
		}

		petFollowTarget = plate.transform;
		// The obstacle stays off until OnComplete turns it back on.
		sandiwchObstacle.enabled = false;
		StartPetReaction();
    }

    public override void TryCancel()
    {
		if (isCanceling == false)
		{
			// Teardown runs before the flag is set, so a second TryCancel does nothing.
			OnExit();
			HideAll();

			isCanceling = true;
		}
    }

	void OnExit()
	{
		if (waitState != null)
		{
			// The plate's events are detached from the last wait state before the pet leaves.
			plate.OnCloseToPet -= waitState.StartLickingPlate;
			plate.OnFarFromPet -= waitState.StopLickingPlate;
			plate.OnPlateTouch -= StartFollowPlate;
		}
			
		// GoBack's completion calls OnComplete, so the dock unlocks only once the pet has
		// returned.
		GoBack();
		cameraManager.Reset();
		pet.HeadController.SetMaxHeadAngle(originFollowAngle);
		plate.SetDirty(0);
		plate.DisableCollider();
		breadInBasket.DisableCollider();
		Collider gameStartCollider = gameStartDetector.gameObject.GetComponent<Collider>();
		gameStartCollider.enabled = true;
	}

    protected override void OnComplete()
    {
        base.OnComplete();
		dock.SetLock(false);
		dock.FlipButton();
        sandiwchObstacle.enabled = true;
    }

	void HideAll()
	{
		ingredientManager.MoveOutClips();
		sandwich.Hide();
	}


	void OnSandwichInPlace()
	{
		breadInBasket.SetUsedBreadNum(1);
		// Clips bring in ingredients once the bottom bread is placed.
		ingredientManager.StartMoveInClips();
		NormalLook();
		plate.DisableCollider();
		breadInBasket.DisableCollider();
		foreach(FoodRoomCondiment condiment in condiments)
		{
			condiment.Enable();
		}
	}

	void OnSandwichMade()
	{
		ExcitLook();
		ingredientManager.MoveOutClips();
		StartFollowSandwich();
		breadInBasket.DisableCollider();
	}

	void OnPlateClean()
	{
		if (breadInBasket.usedBreadNum == 0)
		{
			breadInBasket.FireNotice();
		}
	}

	void OnCondimentDragged()
	{
		sandwich.MoveBack();
	}

	void StartPetReaction()
	{
		PetNavRunToState runToState = new PetNavRunToState();
		runToState.SetWalkingDestination(petMovePosition.position);
		runToState.SetRotation(false);
		runToState.OnCompleted += PetSit;
		pet.stateMachine.StartState(runToState);
	}

	void PetSit()
	{
		PetRunToSitState petSitState = new PetRunToSitState();
		petSitState.SetSitPosition(petSitPosition);
		// The sandwich starts only when the pet is in place, and its bottom bread tween later
		// raises OnSandwichInPlace.
		petSitState.OnPetInPlace += sandwich.Ready;
		petSitState.OnPetInPlace += OnPetSitFinish;
		pet.stateMachine.StartState(petSitState);

		originFollowAngle = pet.HeadController.GetMaxHeadAngle();
		// The head can turn at most 45 degrees during the activity.
		pet.HeadController.SetMaxHeadAngle(45.0f);
	}

	void OnPetSitFinish()
	{
		StartPetEyesFollow();
	}

	void StartPetEyesFollow()
	{
		pet.HeadController.SetLockHead(false);
		pet.HeadController.SetLockEyes(false);
		pet.HeadController.FollowTarget(petFollowTarget);
	}

	void ExcitLook()
	{
		if (isCanceling)
		{
			return;
		}

		waitState = new PetExcitWaitSandwichState();
		pet.stateMachine.StartState(waitState);
		waitState.ExcitWait();
	}

	void NormalLook()
	{
		if (isCanceling)
		{
			return;
		}

		if (waitState != null)
		{
			// Handlers are detached before the wait state is replaced, so plate events don't reach
			// an old state.
			plate.OnCloseToPet -= waitState.StartLickingPlate;
			plate.OnFarFromPet -= waitState.StopLickingPlate;
			plate.OnPlateTouch -= StartFollowPlate;
		}
		waitState = new PetExcitWaitSandwichState();
		pet.stateMachine.StartState(waitState);
		waitState.NormalWait();
	}

	void EatSandwich()
	{
		foreach(FoodRoomCondiment condiment in condiments)
		{
			condiment.Disable();
		}

		// Condiments are disabled even during a cancel.
		if (isCanceling)
		{
			return;
		}

		PetEatSandwichState eatState = new PetEatSandwichState();
		eatState.OnCompleted += OnEatSandwich;
		pet.stateMachine.StartState(eatState);

		ingredientManager.ResetAllClips();

		breadInBasket.DisableCollider();
	}

	void EatIngredient(FoodRoomIngredient ingredient)
	{
		if (sandwich.GetIngredientNum() == 0)
		{
			breadInBasket.DisableCollider();
		}

		PetEatSandwichState eatState = new PetEatSandwichState();
		eatState.OnEatSwallowEnd += OnEatIngredient;
		pet.stateMachine.StartState(eatState);
		StopFollow(ingredient);
	}

	void OnEatIngredient()
	{

	}

	void OnEatSandwich()
	{
		GiveOneTimeReward();
		pet.ThinkingController.HandleOnActivityCompleted(RoomActivityType.Sandwich);
		breadInBasket.SetUsedBreadNum(0);

		// If the requirements still hold, the sandwich resets, basket bread is enabled and the pet
		// waits at the plate for another round; otherwise the activity cancels.
		if (AssertMeetsRequirements() == true)
		{
			sandwich.Reset();
			breadInBasket.EnableCollider();
			plate.OnSandwichEaten();
			WaitForPlate();

			foreach(FoodRoomCondiment condiment in condiments)
			{
				condiment.Disable();
			}
		}
		else
		{
			TryCancel();
		}
	}

	void WaitForPlate()
	{
		if (isCanceling)
		{
			return;
		}

		waitState = new PetExcitWaitSandwichState();
		// Plate proximity starts and stops the licking on this new wait state.
		plate.OnCloseToPet += waitState.StartLickingPlate;
		plate.OnFarFromPet += waitState.StopLickingPlate;
		plate.OnPlateTouch += StartFollowPlate;
		pet.stateMachine.StartState(waitState);
		waitState.NormalWait();
	}

	void StartFollowIngredient(FoodRoomIngredient ingredient)
	{
		// This uses whichever wait state was started last.
		waitState.StartHeadFollow(ingredient.GetFollowTarget());
	}

	void StartFollowSandwich()
	{
		if (isCanceling)
		{
			return;
		}
		waitState.StartHeadFollow(sandwich.transform);
	}

	void StartFollowPlate()
	{
	}

	void StopFollowPlate()
	{
		waitState.StopHeadFollow();
		waitState.StopLickingPlate();
	}

	void StopFollow(FoodRoomIngredient ingredient)
	{
        pet.HeadController.StopFollowingTarget();
	}

	void MakePlateDirty(FoodRoomIngredient ingredient)
	{
		int ingredientNum = sandwich.GetIngredientNum();
		// The first argument is 0.3 per ingredient on the sandwich, so two ingredients give 0.6,
		// faded over 0.3 s.
		plate.FadeToDirty(ingredientNum * 0.3f, 0.3f);
	}

	void GoBack()
	{
		PetNavRunToState runToState = new PetNavRunToState();
		runToState.SetWalkingDestination(PetReturnPosition.position);
		// OnComplete runs only after the pet reaches the return position.
		runToState.OnCompleted += this.OnComplete;
		pet.stateMachine.StartState(runToState);
	}
}
