using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayRoomSwing : RoomActivity {

	public delegate void PlayRoomSwingHandler (PlayRoomSwing swing);

	public event PlayRoomSwingHandler	OnSwingHighSpeedAchieved;

	private enum SwingState {
		Idle,
		TotoGoingTo,
		TotoJumpingOn,
		Swinning,
		Stopping,
		TotoJumpingOff
	}

	private SwingState					state;

	private RoomActivityController		activityController;
	private PetStateMachine				petStateMachine;
		
	[SerializeField]
	private Camera						swingCamera;
	[SerializeField]
	private UnityInputDetectorBehaviour swingInputDetector;
	[SerializeField]
	private NavMeshObstacle				swingObstacle;

	[SerializeField]
	private PlayRoomSwingController		swingController;

	[SerializeField]
	private Transform					swingPositionEnter;
	[SerializeField]
	private Transform					swingPositionJumpOn;
	[SerializeField]
	private Transform					swingPositionSitIn;
	[SerializeField]
	private LeanTweenPath				swingJumpOffpath;

	public override void Start() {

		activityController			= RoomActivityController.GetController();
		petStateMachine				= activityController.GetPet().stateMachine;

		swingInputDetector.OnTouchAndRelease			+= OnTouchAndRelease;

		swingController.OnSwingHighSpeed				+= HandleOnSwingHighSpeed;
		swingController.OnSwingStarted					+= HandleOnSwingStarted;
		swingController.OnSwingEnd						+= HandleOnSwingStopped;

	}

	private void SetState(SwingState state) {

		this.state	= state;

	}

	private bool AssertState(SwingState state) {

		return this.state == state;

	}

	private void OnTouchAndRelease(UnityInputDetectorTouch touch) {

		if (AssertState(SwingState.Idle)) {
			TryStart();
		}

	}

	private PetSwingSwinningState		petSwingState;

	private void OnTouchAnyWhere(UnityInputDetectorTouch touch) {

		StartCoroutine("CheckFingerMove");

		if (petSwingState != null) {
			petSwingState.EnableSound();
		}

	}

	IEnumerator CheckFingerMove()
	{

		while (true) {
		
			Vector3 touchPos = Vector3.zero;

			if( Application.isEditor )
				touchPos = Input.mousePosition;
			else if( Input.touchCount > 0 )
				touchPos =  (Vector3)Input.GetTouch(0).position;

			Vector3 lastPosition = Camera.main.ScreenToViewportPoint(touchPos);

			yield return null;

			if( Application.isEditor )
				touchPos = Input.mousePosition;
			else if( Input.touchCount > 0 )
				touchPos =  (Vector3)Input.GetTouch(0).position;

			Vector3 currentPosition = Camera.main.ScreenToViewportPoint(touchPos);

			float deltaPosition = Vector3.Distance(currentPosition, lastPosition);

			if (deltaPosition > Time.deltaTime && AssertState(SwingState.Swinning)) {
				swingController.IncreaseSwingSpeedGradually(deltaPosition/5.0f);
			}

		}

	}

	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch) {

		StopCoroutine("CheckFingerMove");

		if (petSwingState != null) {
			petSwingState.DisableSound();
		}

		if (AssertState(SwingState.Swinning)) {
			swingController.DoSwing();
		}
	
	}

	public override void OnStart() {

		LeanTween.cancel(Camera.main.gameObject);

		base.OnStart();

		activityController.GetCameraManager().MoveTo(swingCamera);

		UnityInputDetectorBehaviour.OnTouchAnywhere		+= OnTouchAnyWhere;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere	+= OnTouchReleaseAnywhere;

		Dock	dock	= activityController.GetDock();
		dock.CloseDock();
		dock.FlipButton();
		dock.SetLock(true);

		DisableObstacle();

		StartTotoGoingTo();

	}

	void OnDestroy() {

		UnityInputDetectorBehaviour.OnTouchAnywhere			-= OnTouchAnyWhere;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere	-= OnTouchReleaseAnywhere;

	}

	private void HandleOnSwingHighSpeed(PlayRoomSwingController swingController) {
		
		if (AssertState(SwingState.Swinning) && OnSwingHighSpeedAchieved != null) {
			OnSwingHighSpeedAchieved	(this);
		}

	}
	
	private void HandleOnSwingStarted(PlayRoomSwingController swingController) {

		activityController.GetPet().ThinkingController.HandleOnActivityCompleted(RoomActivityType.Swing);

	}

	public override void TryCancel() {

		if (AssertState(SwingState.Swinning)) {
			SetState(SwingState.Stopping);
			swingController.DoEndSwing();

			if (petSwingState != null) {
				petSwingState.DisableSound();
			}
		}
		else if (AssertState(SwingState.TotoGoingTo)) {
			CompleteActivity();
		}

	}

	private void CompleteActivity() {

		if (AssertState(SwingState.TotoJumpingOff)) {
			OnComplete();
		}
		else {
			EnableObstacle();
			OnCancel();
		}

		SetState(SwingState.Idle);
		
		UnityInputDetectorBehaviour.OnTouchAnywhere			-= OnTouchAnyWhere;
		UnityInputDetectorBehaviour.OnTouchReleaseAnywhere	-= OnTouchReleaseAnywhere;

		Dock	dock	= activityController.GetDock();
		dock.FlipButton();
		dock.SetLock(false);

		LeanTween.cancel(activityController.GetCameraManager().gameObject);
		activityController.GetCameraManager().Reset();

	}

	private void HandleOnSwingStopped(PlayRoomSwingController swingController) {

		if (AssertState(SwingState.Stopping)) {
			StartTotoJumpingOff();
		}

	}

	private void StartTotoGoingTo() {

		SetState(SwingState.TotoGoingTo);

		PetPlayRoomRunToState petRunState	= new PetPlayRoomRunToState();
		petRunState.SetWalkingDestination(swingPositionEnter.position);
		petRunState.EnableRotateBehaviour(swingPositionEnter);
		petRunState.OnCompleted					+= StartTotoJumpingOn;

		petStateMachine.StartState(petRunState);

	}

	private void StartTotoJumpingOn() {

		PetSwingJumpOnState		jumpOnState		= new PetSwingJumpOnState(this);
		jumpOnState.OnCompleted					+= StartTotoSwinning;

		SetState(SwingState.TotoJumpingOn);
		petStateMachine.StartState(jumpOnState);

		RoomActivityController.GetController().GetSoundManager().PlayOneShot("climbswing", 1f);
	}

	private void StartTotoSwinning() {

		SetState(SwingState.Swinning);

		petSwingState					= new PetSwingSwinningState(this);

		petStateMachine.StartState(petSwingState);

	}

	private void StartTotoJumpingOff() {

		PetSwingJumpOffState	jumpOffState	= new PetSwingJumpOffState(this);
		jumpOffState.OnCompleted				+= EnableObstacle;
		jumpOffState.OnCompleted				+= CompleteActivity;

		SetState(SwingState.TotoJumpingOff);
		petStateMachine.StartState(jumpOffState);

		RoomActivityController.GetController().GetSoundManager().PlayOneShot("getoffswing", 1f);
	}

	public Transform GetPositionJumpOn() {

		return swingPositionJumpOn;

	}

	public Transform GetPositionSitIn() {

		return swingPositionSitIn;

	}

	public LeanTweenPath GetJumpOffPath() {

		return swingJumpOffpath;

	}

	private void EnableObstacle() {

		ToggleObstacle(true);

	}

	private void DisableObstacle() {

		ToggleObstacle(false);

	}

	private void ToggleObstacle(bool isEnabled) {

		swingObstacle.carving	= isEnabled;

	}

}
