/*
 * Starts a play activity when the panda toy is tapped while no other activity is running. The dock
 * is closed and locked, and the pet runs to a spot facing the toy. It then turns to the spot's
 * rotation and plays with the panda while the panda plays its rub animation. Completion gives the
 * reward, and both completion and cancel restore the idle animation, the touch handler and the
 * dock.
 */
using UnityEngine;

public class MainRoomPandaToyActivity : RoomActivity 
{
	[SerializeField]
	private Transform panda;
	[SerializeField]
	private Transform petWalkToPosition;
	[SerializeField]
	private UnityInputDetectorBehaviour pandaInputDetector;
	[SerializeField]
	private NavMeshObstacle toyObstacle;

	private Pet pet;
	private SceneCameraManager cameraManager;
	private Dock dock;


	private void Start() {
		RoomActivityController controller = RoomActivityController.GetController();
		pet = controller.GetPet();
		cameraManager = controller.GetCameraManager();
		dock = controller.GetDock();
		pandaInputDetector.OnTouchAndRelease += OnPandaTouched;
		toyObstacle.enabled = true;
	}

	

	private void OnPandaTouched( UnityInputDetectorTouch touch ) {
		// The click animation plays on every tap, even when the activity cannot start.
		PlayPandaClickAnimation();
		if (!RoomActivityController.GetController().IsAnyActivityRunning()) {
			// The handler is removed before TryStart so repeated taps cannot start the activity
			// twice; OnRefuse and Exit add it back.
			pandaInputDetector.OnTouchAndRelease -= OnPandaTouched;
			TryStart();
		}

	}

	public override void OnRefuse() {
		pandaInputDetector.OnTouchAndRelease += OnPandaTouched ;
		base.OnRefuse();
	}


	private void PlayPandaClickAnimation() {		
		panda.animation.CrossFade( "clickPanda" );
	}



	public override void OnStart() {
		base.OnStart();
		dock.CloseDock();
		// Exit calls FlipButton again, so the button returns to how it was before the activity.
		dock.FlipButton();
		dock.SetLock(true);
		StartGoToPanda();
	}



	private void StartGoToPanda() {
		PetNavRunToState state = new PetNavRunToState();
		state.SetWalkingDestination( petWalkToPosition.position );
		state.SetForwardDirection( petWalkToPosition.forward );
		state.OnCompleted += StartRubPanda;
		pet.stateMachine.StartState( state );
	}



	private void StartRubPanda() {
		LeanTween.rotate( pet.gameObject, petWalkToPosition.rotation.eulerAngles , 0.3f );
		PetPlayWithPandaState state = new PetPlayWithPandaState();
		state.OnCompleted += OnComplete;
		pet.stateMachine.StartState( state );
		panda.animation.CrossFade ( "rubPanda" );
	}



	protected override void OnComplete() {	
		GiveOneTimeReward();
		Exit();		
		base.OnComplete();
	}



	protected override void OnCancel() {
		Exit();
		base.OnCancel();
	}



	private void Exit() {
		panda.animation.CrossFade ( "idle" );
		pandaInputDetector.OnTouchAndRelease += OnPandaTouched;
		dock.FlipButton();
		dock.SetLock(false);
	}
}
