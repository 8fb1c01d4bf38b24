/*
 * Drives a swing through a small state machine and an Animator. DoSwing starts the swing or arms a
 * push, and DoEndSwing asks it to slow down. The parameterless OnSwing* methods act at fixed
 * points of each cycle, adding or removing speed, which is kept within 0..1 and mirrored to the
 * Animator. Pushes and high speed go to the shared swing reward manager and to event listeners.
 */
using UnityEngine;

public class PlayRoomSwingController : MonoBehaviour {



	public delegate void PlayRoomSwingControllerHandler(PlayRoomSwingController swingController);
	public event PlayRoomSwingControllerHandler OnSwingHighSpeed;
	public event PlayRoomSwingControllerHandler OnSwingStarted;
	public event PlayRoomSwingControllerHandler OnSwingEnd;
	/// <summary>
	/// SwingUp means a push is armed and waits for the next start or middle point. SwingDown drains
	/// speed until it is 0 at a start point. SwingEnding lasts until OnSwingEndComplete returns to
	/// SwingEmpty.
	/// </summary>
	private enum SwingControllerState{
		SwingEmpty,
		Swing,
		SwingUp,
		SwingDown,
		SwingEnding
	}

	private SwingControllerState state = SwingControllerState.SwingEmpty;
	
	[SerializeField] private Animator swingAnimator;

	private float speed = 0;
	private float speedHigh = 0.75f;
	/// <summary>
	/// One push adds this much, and every decrease is scaled by it: normal decay is 0.5 * 0.2 = 0.1
	/// per completed cycle, and rapid decay is 3 * 0.2 = 0.6 per start or middle point.
	/// </summary>
	private float speedIncreaseFactor = 0.2f;
	private float speedDecreaseFactor = 0.5f;
	private float speedRapidDecreaseFactor = 3;

	
	private string swingString = "Swing";
	private string swingEndString = "SwingEnd";
	private string swingEmptyString = "SwingEmpty";



	private PlayRoomSwingRewardManager rewardManager;

	void Start(){
		rewardManager = PlayRoomSwingRewardManager.GetManager();
	}



	/// <summary>
	/// Clamping lets callers overshoot freely: 0.9 + 0.2 stores 1 and 0.5 - 0.6 stores 0, and only
	/// the clamped value reaches the Animator.
	/// </summary>
	private void SetSpeed(float speed){
		this.speed = Mathf.Clamp(speed, 0f, 1f);
	

		swingAnimator.SetFloat("Speed", this.speed);
	}

	private void SetState(SwingControllerState state){
		this.state = state;
	}
	
	private bool increaseGradually = false;
	private float increaseSpeed = 0;
	/// <summary>
	/// Deltas pile up in increaseSpeed, and a push reward is given whenever the pile exceeds 0.2.
	/// The pile then restarts at 0 rather than keeping the excess, so deltas of 0.15 reward on the
	/// second call. The flag makes the next armed push skip once.
	/// </summary>
	public void IncreaseSwingSpeedGradually(float deltaSpeed){

		if (state == SwingControllerState.SwingEmpty){
			StartSwing();
		}
		increaseSpeed += deltaSpeed;
		if (increaseSpeed > speedIncreaseFactor){
			increaseSpeed = 0;
			rewardManager.OnPush();
		}
		SetSpeed(speed + deltaSpeed);
		increaseGradually = true;
	}
	/// <summary>
	/// After gradual input, only the flag is cleared and the state stays SwingUp, so the armed push
	/// is retried at the next point.
	/// </summary>
	private void IncreaseSwingSpeed(){
		if (increaseGradually){
			increaseGradually = false;
			return;
		}


		SetState(SwingControllerState.Swing);
		float newSpeed = speed + speedIncreaseFactor;
		SetSpeed(newSpeed);
		rewardManager.OnPush();
	}

	private void DecreaseSwingSpeed(){

		float newSpeed = speed - (speedDecreaseFactor * speedIncreaseFactor);
		SetSpeed(newSpeed);
	}

	private void DecreaseRapidlySwingSpeed(){

		float newSpeed = speed - (speedRapidDecreaseFactor * speedIncreaseFactor);
		SetSpeed(newSpeed);
	}

	private void OnSwingStart(){

		switch(state){
		case SwingControllerState.SwingUp:
			IncreaseSwingSpeed();
			break;

		// The end check runs before the decrease, so the swing ends only at a start point where
		// speed was already 0. For example, 0.5 drops to 0 at a middle point and the swing ends at
		// the next start.
		case SwingControllerState.SwingDown:
			


			TryEndSwing();
			DecreaseRapidlySwingSpeed();

			break;
		}
	}

	private void OnHighSpeedAchieved(){
		rewardManager.OnHighSpeed();
		if (OnSwingHighSpeed != null){
			OnSwingHighSpeed(this);
		}
	}

	/// <summary>
	/// High speed (0.75 or more) is reported at every middle point reached, not just once per
	/// swing.
	/// </summary>
	private void OnSwingMiddle(){

		RoomActivityController.GetController().GetSoundManager().PlayOneShot("swing", this.speed + 0.4f);

		if (AssertHighSpeed()){
			OnHighSpeedAchieved();
		}

		switch(state){
		case SwingControllerState.SwingUp:

			IncreaseSwingSpeed();
			break;
			
		case SwingControllerState.SwingDown:

			DecreaseRapidlySwingSpeed();
			break;
		}

	}
	/// <summary>
	/// Normal decay applies only in plain Swing, not while a push is armed or while slowing.
	/// </summary>
	private void OnSwingComplete(){

		if (AssertState(SwingControllerState.Swing)){
			DecreaseSwingSpeed();

		}
	}

	private void OnSwingEndComplete(){

		SetState(SwingControllerState.SwingEmpty);

		if (OnSwingEnd != null){
			OnSwingEnd(this);
		}
	}

	private bool AssertState(SwingControllerState state){
		bool result = this.state == state;
		return result;
	}

	private bool AssertHighSpeed(){
		bool result = speed >= speedHigh;
		return result;
	}

	private bool AssertNoSpeed(){
		bool result = speed == 0;
		return result;
	}

	private void StartSwing(){
		SetState(SwingControllerState.Swing);

		swingAnimator.CrossFade(swingString, 0.1f);

		RoomActivityController.GetController().GetPet().SendMessage("OnAnimationEvent", "SwingStart");

		if (OnSwingStarted != null){
			OnSwingStarted(this);
		}
	}
	private void EndSwing(){

		SetState(SwingControllerState.SwingEnding);
		swingAnimator.CrossFade(swingEndString, 0.1f);
	}

	private void TryEndSwing(){
		if (AssertNoSpeed()){
			EndSwing();
		}
	}

	/// <summary>
	/// The first call starts the swing and a later call arms a push. Calls made while armed,
	/// slowing or ending are ignored.
	/// </summary>
	public void DoSwing(){

		switch(state){
		case SwingControllerState.SwingEmpty:
			StartSwing();
			break;

		case SwingControllerState.Swing:
			SetState(SwingControllerState.SwingUp);
			break;
		}
	}


	/// <summary>
	/// When the swing is already idle, OnSwingEnd fires at once. While swinging, this only switches
	/// to SwingDown and the end comes later through the cycle points.
	/// </summary>
	public void DoEndSwing(){
		switch (state){

		case SwingControllerState.SwingEmpty:
			OnSwingEndComplete();
			break;
		
		case SwingControllerState.Swing:
		case SwingControllerState.SwingUp:
			SetState(SwingControllerState.SwingDown);
			break;
		}

	}






}
