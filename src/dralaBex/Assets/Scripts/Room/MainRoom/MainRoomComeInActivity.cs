/*
 * Slides the pet into the main room along a path when the scene opens, then shows the map and dock
 * and completes. On first run it instead loads a separate activity prefab from Resources and
 * starts that. Otherwise it moves the camera to a start view and begins once the pet loader's
 * animation ends, or after one second if nothing is loading.
 */
using UnityEngine;

public class MainRoomComeInActivity : RoomActivity
{
	[SerializeField]
	private LeanTweenPath comeInPath;
	[SerializeField]
	private Camera sliderCameraPos;
	
	private RoomActivityController activityController;
	private PetLoader loader;
	private PetMainRoomComeInState comeInState;
	
	private Pet pet;
	private Dock dock;
	private UIMap map;
	private SceneCameraManager cameraManager;
	private bool firstTime = true;
	
	public override void Start ()
	{
		activityController = RoomActivityController.GetController();
		pet = activityController.GetPet();
		dock = activityController.GetDock();
		map = activityController.GetMap();
		cameraManager = activityController.GetCameraManager();

		NavMeshAgent agent = pet.GetComponent<NavMeshAgent>();
		agent.enabled = false;
		// The pet is placed at the first point of comeInPath with its agent disabled.
		pet.transform.position = comeInPath.vec3[0];
		
		
		firstTime = SavingManager.GetManager().isFirstRun;
		
		// On first run this activity never calls TryStart; the loaded activity runs in its place.
		if (firstTime)
		{
			StartFirstTimeActivity();
		}
		else
		{
			cameraManager.MoveTo(sliderCameraPos);
			if (PetLoader.IsLoading()) 
			{
				PetLoader.OnLoadAnimationOutComplete += OnLoadEnd;
			}
			else
			{
				Invoke("startActivity", 1.0f);
			}
			
		}
		
	}
	
	private void StartFirstTimeActivity ()
	{
		string path = "prefab/FirstTimeStartActivity";
        GameObject res = Resources.Load(path) as GameObject;
        GameObject loaded = Instantiate(res) as GameObject;
        RoomActivity firstTimeActivity = loaded.GetComponent<RoomActivity>();
        firstTimeActivity.transform.parent = activityController.transform;
        
        activityController.StartActivity(firstTimeActivity);
	}
	
	private void OnLoadEnd (PetLoader petLoader)
	{
		startActivity();
	}
	
	private void startActivity ()
	{
		TryStart();
		// Removing the handler does nothing harmful when startActivity came from Invoke and the
		// handler was never added.
		PetLoader.OnLoadAnimationOutComplete -= OnLoadEnd;
	}
	
	public override void OnStart ()
	{
		base.OnStart ();
		PetComeIn();
		dock.SetLock(true);
	} 
	
	private void PetComeIn () 
	{
		comeInState = new PetMainRoomComeInState();
		comeInState.OnCompleted += OnLand;
		
		pet.stateMachine.StartState(comeInState);
		
		RoomActivityController.GetController().GetSoundManager().PlayOneShot("petslidein", 0.6f);
		// The path tween calls OnComeInComplete on this transform by name when the slide ends;
		// OnLand runs when comeInState completes.
		comeInState.ComeIn(comeInPath, transform, "OnComeInComplete");
	}
	
	private void OnComeInComplete ()
	{
		MoveCamera();
		comeInState.RotateToLand();
	}
	
	private void MoveCamera ()
	{
		cameraManager.Reset();
	}
	
	private void OnLand ()
	{
		dock.SetLock(false);
		map.MoveIn();
		
		RoomActivityController.GetController().GetDock().ShowDock();
		OnComplete();
	}
	
	/// <summary>
	/// Left empty, so cancel requests are ignored while the pet comes in.
	/// </summary>
	public override void TryCancel ()
	{
		
	}
}
