using UnityEngine;

// The dock food (RoomActivityType.Food): food dragged out of the dock is held over the room (its drag planes); the pet waits under it,
// jumps at it and eats it. In a mood that refuses the food the pet shakes its head at it. Food let go uneaten
// drops to the ground (a piece of groundFood falls there) and a new one is in the dock.
public class FoodRoomDockFoodActivity : RoomActivity {
    [SerializeField]
    private DockItem foodItem;

    [SerializeField]
    private GameObject groundFood;

    [SerializeField]
    private float petSpeed = 2f;

    private Pet pet;
    private Drag drag;
    private FoodItem food;
    private PetWaitForFoodState waitState;

    void Start() {
        pet = RoomActivityController.GetController().GetPet();
        drag = foodItem.GetComponent<Drag>();
        food = foodItem.GetComponent<FoodItem>();

        foodItem.OnItemStartDrag += this.OnFoodDragged;
        foodItem.OnItemReleased += this.OnFoodReleased;
        food.OnFoodEaten += this.OnFoodEaten;
    }

    // The pet shows a refusal itself (it shakes its head at the food), so the controller always starts this activity.
    public override bool AssertMeetsRequirements() {
        return true;
    }

    void OnFoodDragged() {
        // Drag colliders are on only while food is held; releasing the food turns them off again.
        ToggleDragColliders(true);
        TryStart();
    }

    public override void OnStart() {
        base.OnStart();

        // The base class check decides between waiting to eat and refusing, because the override
        // above always passes.
        if (base.AssertMeetsRequirements()) {
            waitState = new PetWaitForFoodState();
            waitState.SetMoveData(foodItem.transform, petSpeed);
            waitState.OnCompleted += this.EatFood;
            pet.stateMachine.StartState(waitState);
        }
        else {
            PetRefuseToEatState refuseState = new PetRefuseToEatState();
            refuseState.OnCompleted += this.OnComplete;
            pet.stateMachine.StartState(refuseState);
        }
    }

    void OnFoodEaten(FoodItem eaten) {
        // waitState is null after a refusal or after the food was let go; an eaten event then does
        // nothing here.
        if (waitState != null) {
            PetWaitForFoodState state = waitState;
            // Cleared before the state is told, so a later release finds no wait in progress and
            // drops no ground food.
            waitState = null;
            state.OnFoodEaten();
            drag.StopDragging();
        }
    }

    void OnFoodReleased() {
        ToggleDragColliders(false);
        // Only food let go while the pet still waits falls to the ground and ends the activity.
        if (waitState != null) {
            waitState = null;
            Instantiate(groundFood, foodItem.transform.position, Quaternion.identity);
            OnComplete();
        }
        // The dock is refilled on every release, whether the food was eaten or not.
        foodItem.Respawn();
    }

    /// <summary>
    /// Runs when the wait state completes, not when the food item reports being eaten.
    /// </summary>
    void EatFood() {
        PetEatFoodState eatState = new PetEatFoodState();
        eatState.OnCompleted += this.OnEatFood;
        pet.stateMachine.StartState(eatState);
    }

    void OnEatFood() {
        // The reward and the thinking update come only after the eat state finishes.
        GiveOneTimeReward();
        pet.ThinkingController.HandleOnActivityCompleted(RoomActivityType.Food);
        OnComplete();
    }

    void ToggleDragColliders(bool isEnabled) {
        foreach (Collider dragCollider in drag.colliders) {
            dragCollider.enabled = isEnabled;
        }
    }
}
