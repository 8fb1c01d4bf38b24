/*
 * Diving-board sequence. The pet is pinned to the board's attach point, and the player's touches
 * and board releases drive small taps or a launch. A hand-rolled ballistic flight then carries the
 * pet into the water. Handlers are subscribed on start and removed on exit. Hitting the water
 * plays the splash, the bottom collider ends the flight and plays the dive-out clip, and animation
 * events finish by switching to the playing mini-game.
 */
using System;
using UnityEngine;

public class PetJumpingIntoWaterState : PetBaseState
{
	private Vector3 velocity;

	/// <summary>
	/// Gravity of 15 units/s² downward, applied in Jump. Together with strength 7.5 it sets the
	/// arc's height and reach.
	/// </summary>
	private Vector3 gravity = new Vector3(0f, -15f, 0f);

	private Vector3 jumpingDirection;

	private float strength = 7.5f;

	private bool startJumping;

	private Vector3 originalUp;

	private Vector3 originalForward;

	/// <summary>
	/// True while the pet stands on the board. False from launch until the dive-wash animation
	/// completes.
	/// </summary>
	private bool finishJumping = true;

	private Vector3 fixedPos;

	private Vector3 fixedForward;

	/// <summary>
	/// Counts LateUpdate calls after start. Calls 1 to 3 re-pin the pet's transform, and counting
	/// stops at 11.
	/// </summary>
	private int modifyTransformStep;

	/// <summary>
	/// Negative while an automatic jump countdown runs. Reaching zero triggers the board-back
	/// animation.
	/// </summary>
	private float accTimeAutomaticallyJumping;

	private float curHoldingTime;

	/// <summary>
	/// Starts at minus half a second. Until it reaches zero, touches play BindKnees whatever
	/// finishJumping is.
	/// </summary>
	private float accTimeStandOnBoard;

	public PetJumpingIntoWaterState(Vector3 pos, Vector3 forward)
	{
		stateName = StateEnum.JumpIntoWater;
		OnStarted += OnStart;
		OnExited += OnExit;
		fixedPos = pos;
		fixedForward = forward;
	}

	private void OnStart()
	{
		BathRoomMain.Instance().bathRoomDiving.abnormalExitEvent += AbnormalExit;
		BathRoomMain.Instance().bathRoomDiving.divingBoard.InputDetector.OnTouchEvent += OnTouch;
		BathRoomMain.Instance().bathRoomDiving.divingBoard.InputDetector.OnClickEvent += OnClicked;
		BathRoomMain.Instance().totoCollider.OnCollisionEnterEvent += OnCollisionEnter;
		BathRoomMain.Instance().bathRoomDiving.divingBoard.onDivingBoardWentBackEvent += OnDivingBoardWentBack;
		BathRoomMain.Instance().bathRoomDiving.divingBoard.SetTotoOn(true);
		BathRoomMain.Instance().totoCollider.Enable = true;
		pet.animationManager.PlayAnimation("StandIdle", 0f);
		accTimeStandOnBoard = -0.5f;
		originalUp = pet.transform.up;
		originalForward = fixedForward;
		modifyTransformStep = 1;
		finishJumping = true;
		// Parenting to the attach point lets the pet ride the board's swing. PrepareJumping
		// unparents it for the flight.
		pet.transform.parent = BathRoomMain.Instance().bathRoomDiving.divingBoard.attachPoint;
	}

	private void OnExit()
	{
		BathRoomMain.Instance().bathRoomDiving.abnormalExitEvent -= AbnormalExit;
		BathRoomMain.Instance().bathRoomDiving.divingBoard.InputDetector.OnTouchEvent -= OnTouch;
		BathRoomMain.Instance().bathRoomDiving.divingBoard.InputDetector.OnClickEvent -= OnClicked;
		BathRoomMain.Instance().totoCollider.OnCollisionEnterEvent -= OnCollisionEnter;
		BathRoomMain.Instance().bathRoomDiving.divingBoard.onDivingBoardWentBackEvent -= OnDivingBoardWentBack;
		BathRoomMain.Instance().totoCollider.Enable = false;
		if (BathRoomMain.Instance().dock.IsLocked())
		{
			BathRoomMain.Instance().dock.FlipButton();
			BathRoomMain.Instance().dock.SetLock(false);
		}
	}

	private void AbnormalExit()
	{
		// Ignored while a countdown runs or the pet is mid-jump. Otherwise it schedules an
		// automatic jump 0.3 to 0.8 seconds later and unlocks the dock.
		if (accTimeAutomaticallyJumping >= 0f && finishJumping)
		{
			accTimeAutomaticallyJumping = -UnityEngine.Random.Range(0.3f, 0.8f);
			BathRoomMain.Instance().dock.FlipButton();
			BathRoomMain.Instance().dock.SetLock(false);
		}
	}

	private void OnTouch(UnityInputDetectorTouch touch)
	{
		if (finishJumping || accTimeStandOnBoard < 0f)
		{
			pet.animationManager.PlayAnimation("BindKnees", 0f);
		}
	}

	private void OnClicked(UnityInputDetectorTouch touch)
	{
		if (finishJumping)
		{
			pet.animationManager.PlayAnimation("JumpWhileTap", 0f);
		}
	}

	private void PlayDivingBoardSwingAnimation()
	{
		BathRoomMain.Instance().bathRoomDiving.divingBoard.PlaySwingAnimation();
	}

	private void PrepareJumping(float percentage)
	{
		// startJumping blocks a second launch until the bottom collider clears it.
		if (startJumping)
		{
			return;
		}
		BathRoomMain.Instance().bathRoomDiving.divingBoard.SetTotoOn(false);
		startJumping = true;
		finishJumping = false;
		// Releases at or below 70% get the small jump clip and sounds; above that they get the big
		// ones.
		if (percentage <= 0.7f)
		{
			pet.animationManager.PlayAnimation("SmallJump", 0f);
			BathRoomMain.Instance().soundManager.PlayOneShot("divingboardbouncelightly");
			pet.SoundManager.PlayOneShot("divingboardsmall");
		}
		else
		{
			pet.animationManager.PlayAnimation("BigJump", 0f);
			BathRoomMain.Instance().soundManager.PlayOneShot("divingboardbounceheavily");
			pet.SoundManager.PlayOneShot("divingboardbig");
		}
		// Example: percentage 1 gives upWeight 3.5, a mostly upward direction with one unit
		// forward, and speed 7.5. Anything under 0.5 is raised to 0.5, giving upWeight 2.25 and
		// speed 3.75.
		percentage = Mathf.Clamp(percentage, 0.5f, 1f);
		float upWeight = 1f + percentage * 2.5f;
		jumpingDirection = (originalUp * upWeight + originalForward).normalized;
		velocity = jumpingDirection * percentage * strength;
		BathRoomMain.Instance().totoCollider.AddCollisionRigidbody();
		// Unparented so the motion in Jump happens in world space and is not dragged by the board.
		pet.transform.parent = null;
	}

	private void AutomaticallyJump()
	{
		if (accTimeAutomaticallyJumping < 0f)
		{
			accTimeAutomaticallyJumping += Time.deltaTime;
			if (accTimeAutomaticallyJumping >= 0f)
			{
				BathRoomMain.Instance().bathRoomDiving.divingBoard.PlayBoardBackAnimation();
			}
		}
	}

	private void Jump()
	{
		if (startJumping)
		{
			// Simple Euler step: velocity gains gravity, then position gains velocity, and the pet
			// faces along its motion.
			velocity += gravity * Time.deltaTime;
			pet.transform.position += velocity * Time.deltaTime;
			pet.transform.forward = velocity.normalized;
		}
	}

	private void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.name.Equals("WaterCollider"))
		{
			Vector3 attachPointPosition = pet.GetAttachPointPosition(PetAttachPointType.Head, false);
			attachPointPosition.y = 0.1f;
			BathRoomMain.Instance().effectsManager.PlaySingleEffect(BathRoomEffectsType.TotoJumpingSlpash, attachPointPosition);
			BathRoomMain.Instance().soundManager.Play("diveintowater");
		}
		if (col.gameObject.name.Equals("DivingWaterBottomCollider"))
		{
			startJumping = false;
			BathRoomMain.Instance().totoCollider.RemoveCollisionRigidbody();
			pet.animationManager.PlayAnimation("DiveOut");
		}
	}

	private void OnDivingBoardWentBack(bool isToJump, float percentage)
	{
		if (finishJumping)
		{
			if (isToJump)
			{
				PrepareJumping(percentage);
				return;
			}
			pet.animationManager.PlayAnimation("JumpWhileTap", 0f);
			PlayDivingBoardSwingAnimation();
		}
	}

	public void OnJumpWhileTapComplete()
	{
		pet.animationManager.CrossFadeAnimation("StandIdle", 0.1f);
	}

	public void OnDiveIntoWater()
	{
		pet.transform.position = BathRoomMain.Instance().TotoOriginalPosition;
		pet.transform.rotation = BathRoomMain.Instance().TotoOriginalRotation;
	}

	public void OnDiveOutOfWater()
	{
		Vector3 position = pet.transform.position;
		position.y = 0.15f;
		BathRoomMain.Instance().effectsManager.PlaySingleEffect(BathRoomEffectsType.TotoJumpingSlpash, position);
		BathRoomMain.Instance().soundManager.PlayOneShot("petoutofwater", 0.7f);
		ShowShakeWaterEffect();
		RewardManager.GetRewardManager().GiveReward(BathRoomMain.Instance().rewards.divingBoardReward);
	}

	private void ShowShakeWaterEffect()
	{
		Transform attachPointTransform = pet.GetAttachPointTransform(PetAttachPointType.Head);
		BathRoomMain.Instance().effectsManager.PlaySingleEffect(BathRoomEffectsType.TotoShakeWaterEffect, attachPointTransform.position, 0f, attachPointTransform);
		pet.SoundManager.PlayOneShot("outofwater");
	}

	public void OnDiveWashAndShakeAnimationComplete()
	{
		BathRoomMain.Instance().effectsManager.DetachEffect(BathRoomEffectsType.TotoShakeWaterEffect);
		// Turns the board inputs back on before switching to the playing mini-game.
		finishJumping = true;
		BathRoomMain.Instance().SwitchToMiniGame(BathRoomMain.Instance().bathRoomPlaying);
	}

	public override void OnUpdate()
	{
		if (accTimeStandOnBoard < 0f)
		{
			accTimeStandOnBoard += Time.deltaTime;
		}
		AutomaticallyJump();
		Jump();
	}

	public override void OnLateUpdate()
	{
		if (modifyTransformStep >= 1 && modifyTransformStep <= 3)
		{
			// For the first three LateUpdates, the pet and its Master attach point are forced to
			// the fixed pose after that frame's animation has run.
			pet.transform.position = fixedPos;
			pet.transform.forward = fixedForward;
			pet.GetAttachPointTransform(PetAttachPointType.Master).localPosition = Vector3.zero;
			pet.GetAttachPointTransform(PetAttachPointType.Master).localRotation = Quaternion.Euler(0f, 90f, 0f);
		}
		if (modifyTransformStep <= 10)
		{
			modifyTransformStep++;
		}
	}
}
