/*
 * Plays the pet's entrance into the food room. Start frames the slide camera and puts the pet at
 * petStartPos with its NavMeshAgent off. It then requests the activity once the pet loader's exit
 * animation ends, or after one second when nothing is loading. The start slides the pet along
 * comeInPath with the dock locked. OnComeInComplete, reached only by its name string through the
 * come-in state, resets the camera and turns the pet onto petOriginalPos, and landing shows the
 * map and dock and completes.
 */
using UnityEngine;



public class FoodRoomComeInActivity : RoomActivity {
    [SerializeField]
    LeanTweenPath comeInPath;
    [SerializeField]
    Camera sliderCameraPos;
    // pet's place on the ground
    [SerializeField]
    Transform petOriginalPos;
    // pet's start position when slide in
    [SerializeField]
    Transform petStartPos;
    RoomActivityController activityController;
    PetLoader loader;
    PetFoodRoomComeInState comeInState;
    Pet pet;
    Dock dock;
    UIMap map;

    SceneCameraManager cameraManager;
    void Awake() {
        // Services are cached in Awake because Start already uses cameraManager and pet.
        activityController = RoomActivityController.GetController();
        pet = activityController.GetPet();
        dock = activityController.GetDock();
        map = activityController.GetMap();
        cameraManager = activityController.GetCameraManager();
    }
	public override void Start () {
        cameraManager.MoveTo(sliderCameraPos);
        pet.transform.position = petStartPos.position;
        // avoid pet moving before sliding in complete
        NavMeshAgent agent = pet.GetComponent<NavMeshAgent>();
        agent.enabled = false;
        if (PetLoader.IsLoading()) {
            PetLoader.OnLoadAnimationOutComplete += OnLoadEnd;
        }
        else {
            Invoke("startActivity", 1f);
        }
	}
	
    void OnLoadEnd(PetLoader petLoader) {
        // The event is static, so the handler is dropped at once and the start runs only one time.
        PetLoader.OnLoadAnimationOutComplete -= OnLoadEnd;
        startActivity();
    }


    private void startActivity() {
        TryStart();
    }

    public override void OnStart()
    {
        base.OnStart();
		dock.SetLock(true);
        PetComeIn();
    }

    /// <summary>
    /// Empty: a cancel request leaves the entrance running.
    /// </summary>
    public override void TryCancel() {
    }
	
    void PetComeIn() {
        comeInState = new PetFoodRoomComeInState();
        comeInState.OnCompleted += OnLand;
        pet.stateMachine.StartState(comeInState);
        RoomActivityController.GetController().GetSoundManager().PlayOneShot("petslidein", 0.3f);

        comeInState.ComeIn(comeInPath, transform, "OnComeInComplete");
    }

    void OnComeInComplete() {
        MoveCamera();
        comeInState.RotateToLand(petOriginalPos);
    }

    void MoveCamera() {
        cameraManager.Reset();
    }

    void OnLand() {
        map.MoveIn();
        RoomActivityController.GetController().GetDock().ShowDock();
        dock.SetLock(false);
        
        OnComplete();
    }



}
