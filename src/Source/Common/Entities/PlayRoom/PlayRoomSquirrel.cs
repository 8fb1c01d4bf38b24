/*
 * Drives a squirrel as a small state machine. Update acts only in Idle, where it dodges an
 * approaching ball, throws back a held ball, or plays a timed look-around animation. Dodge and
 * ThrowBall each drop the held nut, and only StartIdleState sets the state back to Idle. The throw
 * advances only through the public callbacks OnTakeBall, OnTakeBallAnimationComplete and
 * OnThrowAnimationComplete, which repeat the throw while balls remain and otherwise play
 * TakeOutNut.
 */
using UnityEngine;
using System.Collections.Generic;

public enum PlayRoomSquirrelState {
	Idle,
	Dodge,
	ThrowBall
}

public class PlayRoomSquirrel : MonoBehaviour {
	
	PlayRoomSquirrelState state = PlayRoomSquirrelState.Idle;

	[SerializeField]
	Animator squirrelAnimator;
	
	[SerializeField]
	PlayingBallActivity playingBallActivity;
	
	[SerializeField]
	PlayRoomNutPool nutPool;
	
	[SerializeField]
	Transform throwBallTarget;
	
	[SerializeField]
	Transform handsAttachPoint;
	
	[SerializeField]
	UnityInputDetectorBehaviour inputDetector;
	
	[SerializeField]
	float distanceToDodge = 0.4f;
	
	/// <summary>
	/// Balls waiting to be thrown back, handled first in, first out.
	/// </summary>
	List<PlayRoomBall> ballInHands;
	PlayRoomNut nutInHand;
	
	float intervalToLookAround = 5.0f;
	/// <summary>
	/// Counts up from a negative value; the look-around fires when it reaches zero.
	/// </summary>
	float accTimeToStartLookingAround = 0.0f;
	string targetTransitionAnimWhenIdle;
	
	[SerializeField]
	PlayRoomSwingController swing;
	bool swingStarted;
	
	public void TakeBall (PlayRoomBall ball) {
		// Duplicates are ignored, and gravity is turned off so a queued ball does not fall while
		// it waits.
		if (!this.ballInHands.Contains(ball)) {
			ball.SetUseGravity(false);
			this.ballInHands.Add(ball);
		}
	}
	
	void PlayAnimationWhenIdle (string animName, float duration = 0.1f, bool forceToPlay = false) {
		// Reactions are dropped outside Idle so they cannot interrupt a dodge or a throw.
		if (this.state != PlayRoomSquirrelState.Idle) {
			return;
		}
		
		if (forceToPlay) {
			this.ForcePlaySquirrelAnimation(animName, duration);
		} else {
			this.PlaySquirrelAnimation(animName, duration);
		}
	}
	
	void Start () {
		this.AttachNut();
		this.ballInHands = new List<PlayRoomBall>();
		
		this.StartIdleState();
		
		this.inputDetector.OnTouch += OnSquirrelTouched;
		this.swing.OnSwingStarted += OnSwingStarted;
		this.swing.OnSwingHighSpeed += OnSwingHighSpeed;
		this.swing.OnSwingEnd += OnSwingEnd;
	}
	
	void OnSwingStarted(PlayRoomSwingController swingController) {
		this.swingStarted = true;
		// Pushes the next look-around one interval later.
		this.accTimeToStartLookingAround -= this.intervalToLookAround;
		this.PlayAnimationWhenIdle("ReactWithToto01", 0.1f, false);
	}
	
	void OnSwingHighSpeed(PlayRoomSwingController swingController) {
		this.PlayAnimationWhenIdle("ReactWithToto02", 0.1f, false);
	}
	
	void OnSwingEnd(PlayRoomSwingController swingController) {
		this.swingStarted = false;
	}
	
	void OnSquirrelTouched (UnityInputDetectorTouch touch) {
		// Each of the two animations appears twice, so each has an even chance; the integer
		// Random.Range excludes its upper bound, giving indices 0 to 3.
		string[] animations = new string[] {"BeingTapped01", "BeingTapped02", "BeingTapped01", "BeingTapped02"};
		int animationIndex = Random.Range(0, animations.Length);
		this.PlayAnimationWhenIdle(animations[animationIndex], 0.1f);
	}
	
	void AttachNut () 
	{
		this.nutInHand = this.nutPool.GetOneNut();
		this.nutInHand.transform.parent = this.handsAttachPoint;
		this.nutInHand.transform.localRotation = Quaternion.identity;
		this.nutInHand.transform.localPosition = Vector3.zero; 
	}

	void Update () {
		switch (this.state) {
		case PlayRoomSquirrelState.Idle:
			this.Idle();
			break;
		}
	}
	
	void PlaySquirrelAnimation(string animName, float duration) {
		this.squirrelAnimator.CrossFade(animName, duration, 0);
	}
	
	void ForcePlaySquirrelAnimation (string animName, float duration) {
		// The extra time argument of 0 starts the target state from its beginning even if it is
		// already playing.
		this.squirrelAnimator.CrossFade(animName, duration, 0, 0.0f);
	}
	
	public void StartIdleState ()
	{
		this.state = PlayRoomSquirrelState.Idle;
		// The first look-around comes one interval, initially five seconds, after entering Idle.
		this.accTimeToStartLookingAround = -this.intervalToLookAround;
		
		this.ForcePlaySquirrelAnimation("Idle", 0.1f);
	}
	
	void StartDodgeState ()
	{
		this.state = PlayRoomSquirrelState.Dodge;
		
		this.ForcePlaySquirrelAnimation("Dodge", 0.05f);
		
		this.DropNut();
	}
	
	public void GetNut ()
	{
		this.AttachNut();
	}
	
	void StartThrowBallState ()
	{
		this.nutInHand.Drop(this.nutPool.transform);
		
		this.state = PlayRoomSquirrelState.ThrowBall;
		
		this.ForcePlaySquirrelAnimation("ThrowBallBack", 0.1f);
	}

	public void OnDodgeComplete ()
	{
		Debug.Log("OnDodgeComplete");
		this.Invoke("PlayJumpBackAnimation", 1.0f);
	}
	
	void PlayJumpBackAnimation ()
	{
		this.ForcePlaySquirrelAnimation("JumpBack", 0.01f);
	}
	
	public void OnTakeBall ()
	{
		this.AttachBall();
	}
	
	public void OnTakeBallAnimationComplete ()
	{
		this.ThrowBall();
	}
	
	public void OnThrowAnimationComplete ()
	{
		// More queued balls start another throw; otherwise the squirrel goes back to taking out a
		// nut.
		if (this.ballInHands.Count > 0) {
			this.StartThrowBallState();
		} else {
			this.TakeNut();
		}
	}
	
	void TakeNut ()
	{
		this.ForcePlaySquirrelAnimation("TakeOutNut", 0.1f);
	}
	
	void DropNut ()
	{
		this.nutInHand.Drop(this.nutPool.transform);
	}
	
	void AttachBall ()
	{
		// Always the oldest queued ball; ThrowBall later removes the same entry.
		PlayRoomBall ball = this.ballInHands[0];
		ball.transform.parent = this.handsAttachPoint;
		ball.transform.localPosition = Vector3.zero; 
		ball.rigidbody.isKinematic = true;
		
		// The ball grows from zero to full size over one second while it sits in the hands.
		ball.Scale(Vector3.zero, Vector3.one, 1.0f);
	}
	
	void ThrowBall ()
	{
		PlayRoomBall ball = this.ballInHands[0];
		ball.rigidbody.isKinematic = false;
		ball.Throw(this.throwBallTarget.position, new Vector3(0.0f, -9.8f, 0.0f));
		ball.ResetParent();
		// Removed only after the throw, so AttachBall and ThrowBall act on the same ball.
		this.ballInHands.RemoveAt(0);
	}
	
	void Idle () {
		if (this.DetectFlyingBall()) {
			this.StartDodgeState();
		} else if (this.ballInHands.Count > 0) {
			this.StartThrowBallState();
		} else if (this.accTimeToStartLookingAround < 0) {
			this.accTimeToStartLookingAround += Time.deltaTime;
			
			if (this.accTimeToStartLookingAround >= 0) {
				// The wait just scheduled uses the old interval; the new random 7 to 10 seconds
				// applies to the wait after it.
				this.accTimeToStartLookingAround -= intervalToLookAround;
				intervalToLookAround = Random.Range(7.0f, 10.0f);
				if (swingStarted) {
					this.ForcePlaySquirrelAnimation("ReactWithToto01", 0.1f);
				} else {
					this.ForcePlaySquirrelAnimation("LookAround", 0.1f);
				}
			}
		}
	}
	
	bool DetectFlyingBall ()
	{
		PlayRoomBall[] allBalls = this.playingBallActivity.GetAllBalls();
		
		foreach (PlayRoomBall ball in allBalls) {
			// Both directions are flattened to the ground plane, so only horizontal heading is
			// compared.
			Vector3 toSquirrelDir = (this.transform.position - ball.transform.position);
			toSquirrelDir.y = 0.0f;
			
			Vector3 ballDir = ball.GetCurrentVelocity();
			ballDir.y = 0.0f;
			
			float distance = Vector3.Distance(ball.transform.position, this.transform.position);
			// A ball 0.3 away moving within 10 degrees of straight at the squirrel triggers a
			// dodge with the default 0.4 threshold.
			if (Vector3.Angle(toSquirrelDir, ballDir) <= 10.0f && distance <= this.distanceToDodge) {
				return true;
			}
		}
		
		return false;
	}
	
	void PlayAngrySound ()
	{
		RoomActivityController.GetController().GetSoundManager().PlayOneShot("squirrelangry", 0.6f);
	}
	
	void PlayHelloSound ()
	{
		RoomActivityController.GetController().GetSoundManager().PlayOneShot("squirrelhello", 0.3f);
	}
}
