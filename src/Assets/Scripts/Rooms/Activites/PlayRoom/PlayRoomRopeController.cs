using UnityEngine;

public class PlayRoomRopeController : MonoBehaviour {
	private enum RopeControllerState {
		Idle,
		Preparing,
		Prepared,
		SpinningFirst,
		Spinning,
		Hit,
		Stopping,
		Stopped
	}

	private RopeControllerState		state;

	[SerializeField]
	private Animator				ropeAnimator;
	[SerializeField]
	private PlayRoomRopeModelAnimator	ropeModelAnimator;
	[SerializeField]
	private PlayRoomRopeStake 		stakeLeft;
	[SerializeField]
	private PlayRoomRopeStake 		stakeRight;

	private bool					enableSound	= true;

	public delegate void PlayRoomRopeControllerHandler (PlayRoomRopeController ropeController);

	public event PlayRoomRopeControllerHandler	OnRopeBottomAreaEnter;
	public event PlayRoomRopeControllerHandler	OnRopeBottomAreaExit;
	public event PlayRoomRopeControllerHandler	OnRopePrepared;
	public event PlayRoomRopeControllerHandler	OnRopeStarted;
	public event PlayRoomRopeControllerHandler	OnRopeStopped;

	void Start() {

		stakeRight.OnRopeStakeShow			+= HandleOnRopeStakeShow;
		
		DisappearRopeImmediately();

	}

	private void AppearRope() {

		stakeLeft.ShowStake();
		stakeRight.ShowStake();

		RoomActivityController.GetController().GetSoundManager().PlayOneShot("sticksappear", 1f);


	}

	private void DisappearRope() {

		ropeModelAnimator.FadeOut();

		stakeLeft.HideStake();
		stakeRight.HideStake();

	}

	private void DisappearRopeImmediately() {

		ropeModelAnimator.FadeOutImmediately();

		stakeLeft.HideStakeImmediately();
		stakeRight.HideStakeImmediately();

	}

	private void HandleOnRopeStakeShow(PlayRoomRopeStake ropeStake) {

		ropeModelAnimator.FadeIn();
		OnPrepareComplete();

	}

	private void OnBottomAreaEnter() {

		if (OnRopeBottomAreaEnter != null) {
			OnRopeBottomAreaEnter	(this);
		}

	}

	private void PlayRopeSound() {

		if (enableSound) {
			RoomActivityController.GetController().GetSoundManager().PlayOneShot("roperotate", 0.5f);
		}

	}

	private void OnBottomAreaExit() {

		if (OnRopeBottomAreaExit != null) {
			OnRopeBottomAreaExit	(this);
		}

	}

	private void OnPrepareComplete() {

		SetState(RopeControllerState.Prepared);

		if (OnRopePrepared != null) {
			OnRopePrepared	(this);
		}

	}

	private void OnSpinComplete() {

		switch(state) {
			case RopeControllerState.SpinningFirst:
				SetState(RopeControllerState.Spinning);
				ropeAnimator.Play("RopeSpin", 0, 0.0f);
				break;

			case RopeControllerState.Spinning:
				ropeAnimator.Play("RopeSpin", 0, 0.0f);
				break;

			case RopeControllerState.Stopping:
				SetState(RopeControllerState.Stopped);

				if (OnRopeStopped != null) {
					OnRopeStopped(this);
				}

				break;
		}

	}

	public void Prepare() {

		if (AssertState(RopeControllerState.Idle)) {
			SetState(RopeControllerState.Preparing);

			ropeAnimator.CrossFade("RopeGetReady", 0.1f);
			AppearRope();
		}

	}

	public void StartSpinning() {

		switch(state) {
			case RopeControllerState.Prepared:
			case RopeControllerState.Hit:
				
				SetState(RopeControllerState.SpinningFirst);
				ropeAnimator.CrossFade("RopeSpinFirst", 0.1f);
				enableSound = true;

				break;

			case RopeControllerState.Stopped:
				SetState(RopeControllerState.Spinning);
				ropeAnimator.Play("RopeSpin", 0, 0.0f);
				enableSound = true;

				break;
		}

	}

	public void StopSpinning() {

		enableSound = false;

		SetState(RopeControllerState.Stopping);

	}

	public void ShowRopeHit() {

		enableSound = false;

		SetState(RopeControllerState.Hit);
		ropeAnimator.CrossFade("RopeHit", 0.1f);

	}

	public void HideRope() {

		SetState(RopeControllerState.Idle);
		ropeAnimator.CrossFade("RopeGetReady", 0.5f);
		DisappearRope();

	}

	private void SetState(RopeControllerState state) {

		this.state	= state;

	}

	private bool AssertState(RopeControllerState state) {

		return this.state == state;

	}

	public bool IsRopePrepared() {

		return AssertState(RopeControllerState.Prepared);

	}

}
