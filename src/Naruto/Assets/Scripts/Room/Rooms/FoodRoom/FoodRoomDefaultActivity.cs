/*
 * Extends the room's default activity so the pet eats food lying on the ground. Whenever a walk
 * would start, StartWalkingState checks for food and mood. If both allow, the pet walks toward the
 * newest food with its head tracking it, the head collider on and the constant reward paused;
 * otherwise the base walk and constant reward resume. A food's OnFoodEaten starts the eating state
 * and gives the food reward, and that state's completion calls StartWalkingState again, so the pet
 * works through all the food before walking normally. While eating, base Update is skipped and
 * IsPetInAnimation reports busy.
 */
using UnityEngine;

public class FoodRoomDefaultActivity : RoomDefaultActivity {

	[SerializeField]
	FoodRoomGround ground;

	[SerializeField]
	RoomActivityData eatFoodOnGroundData;

    FoodItem currentFood;
    bool isEatingFood = false;
    
    PetHeadCollider headCollider;
    float headToBodyDistance;
    float originColliderRadius;

	public override void Start () {
        base.Start();
    }

    public override void OnStart()
    {

        if (headCollider == null) {
            headCollider = pet.GetComponentInChildren<PetHeadCollider>();

        }
        // The head collider is widened to 0.4 for this activity and restored from this value in
        // OnCancel.
        originColliderRadius = headCollider.GetComponent<SphereCollider>().radius;
        headCollider.GetComponent<SphereCollider>().radius = 0.4f;
        Vector3 pos = headCollider.transform.position;
        pos.y = pet.transform.position.y;
        // The head position is dropped to the pet's height first, so this is the horizontal
        // head-to-body distance used to stop short of the food.
        headToBodyDistance = Vector3.Distance(pos, pet.transform.position);
        base.OnStart();
    }

    protected override void OnCancel() {
		headCollider.GetComponent<SphereCollider>().radius = originColliderRadius;
        pet.HeadController.SetLockHead(true);
        pet.HeadController.SetLockEyes(true);
        headCollider.ToggleCollider(false);
        base.OnCancel();
    }
    
	public override void Update () 
	{
        if (!isEatingFood) {
            base.Update();
        }
    }

	protected override void StartWalkingState () {
        if (ShouldEatFood()) {
            GoForNextFood();
            StopConstantReward();
            isEatingFood = true;
            headCollider.ToggleCollider(true);
            followFood(true);
        }
        else {
            base.StartWalkingState();
            StartGiveConstantReward();
            isEatingFood = false;
            headCollider.ToggleCollider(false);
            followFood(false);
        }
	}

    void followFood(bool shouldFollow) {
        if (shouldFollow) {
            pet.HeadController.SetLockEyes(false);
            pet.HeadController.SetLockHead(false);
            pet.HeadController.FollowTarget(currentFood.transform);
        }
        else {
            pet.HeadController.SetLockEyes(true);
            pet.HeadController.SetLockHead(true);
            pet.HeadController.StopFollowingTarget();
        }
    }

    public override bool IsPetInAnimation() {
        return base.IsPetInAnimation() || isEatingFood;
    }

	bool ShouldEatFood()
	{
		return ground.onGroundFood.Count > 0 && AssertMeetsFoodRequirements();
	}

	FoodItem GetNextFood()
	{
		int onGroundFoodCount = ground.onGroundFood.Count;
		// Takes the last item; ShouldEatFood has already ensured the list is not empty.
		FoodItem food = ground.onGroundFood[onGroundFoodCount - 1];
		return food;
	}

	void GoForNextFood()
	{
        currentFood = GetNextFood();
        currentFood.OnFoodEaten += OnFoodEaten;
		StartPickFoodAction();
	}

	void StartPickFoodAction()
	{
		PetNavWalkToState state = new PetNavWalkToState();
		state.SetWalkingDestination(GetOnGroundFoodPosition());
		state.SetRotation(false);

        pet.stateMachine.StartState(state);
	}

	Vector3 GetOnGroundFoodPosition()
	{
        Vector3 direction = currentFood.transform.position - pet.transform.position;
        direction.y = 0;
        // Casts from the food back toward the pet and takes the point headToBodyDistance away, so
        // the head rather than the body reaches the food. Example: pet at (0,0,0), food at (3,0,4)
        // and distance 1 give (2.4, pet y, 3.2). Food straight above the pet gives a zero
        // direction and the food's own position.
        Ray ray = new Ray(currentFood.transform.position, -direction);
        
        Vector3 pos = ray.GetPoint(headToBodyDistance);
        pos.y = pet.transform.position.y;

        return pos;
    }
    
    void StartEatFoodAction() {
        pet.HeadController.StopFollowingTarget();

        pet.HeadController.SetLockEyes(true);
        pet.HeadController.SetLockHead(true);

        PetEatFoodState petEatFood = new PetEatFoodState();
        petEatFood.OnCompleted += StartWalkingState;
        pet.stateMachine.StartState(petEatFood);
    }

    void OnFoodEaten(FoodItem food) {
        // Unsubscribed first so the same item cannot restart eating.
        food.OnFoodEaten -= OnFoodEaten;

        StartEatFoodAction();

        GiveFoodReward();
    }
    
    void GiveFoodReward() {
        RewardManager.GetRewardManager().GiveReward(eatFoodOnGroundData.GetRewards());
    }

    bool AssertMeetsFoodRequirements() {
        bool result = true;

        System.Collections.Generic.List<MoodStateType> refusedStates = eatFoodOnGroundData.GetRefusedMoodStates();

        PetMoodManager moodManager = RoomActivityController.GetController().GetPet().MoodManager;
        // A null list means no mood blocks eating; any refused state the pet is in blocks it.
        if (refusedStates != null) {
            foreach (MoodStateType state in refusedStates) {
                if (moodManager.IsInState(state)) {
                    result = false;
                    break;
                }
            }
        }
        return result;
    }
	
}
