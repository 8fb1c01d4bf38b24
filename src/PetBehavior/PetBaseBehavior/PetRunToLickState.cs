/*
 * Runs the pet along the nav mesh to a set position, turns it, then plays a run-and-lick animation
 * while a coroutine steers the main camera toward the tongue. The licking phase starts from the
 * rotation helper's end event. It ends in OnRunAndLickEnd, which sends the pet back to its start
 * and swaps in a new PetRotateByTime whose end event completes the state.
 */
using System.Collections;
using UnityEngine;

public class PetRunToLickState : PetNavRunToState
{
	public delegate void PetRunToLickStateEventHandler();

	private bool isLicking;

	private Vector3 startPosition;

	private Vector3 runToPosition;

	private Vector3 curTargetPosition;

	private Transform petTongue;

	private Task lookAtTask;

	private PetLickingParticle lickingParticle;

	private int curLickingCount;

	public event PetRunToLickStateEventHandler OnLickEnd;

	public PetRunToLickState()
	{
		OnExited += OnExit;
	}

	protected override void OnStart()
	{
		pet.EnableNavMeshAgent();
		navMeshAgent = pet.GetNavMeshAgent();
		navMeshAgent.SetDestination(runToPosition);
		startPosition = pet.transform.position;
		InitRunAnimation();
		isLicking = false;
		curLickingCount = 0;
		if (enableRotation)
		{
			rotateByDistance = new PetRotateByTime(pet);
			rotateByDistance.OnRotationEnd += StartToLick;
		}
	}

	private void OnExit()
	{
		if (isLicking)
		{
			// The look-at task exists only after StartToLick, so it is stopped only while licking.
			lookAtTask.Stop();
			isLicking = false;
		}
		DisableNavMeshAgent();
	}

	public void OnLicking()
	{
		if (lickingParticle != null)
		{
			// curLickingCount goes up with each lick event and picks the particle to play. OnStart
			// resets it to zero.
			lickingParticle.PlayParticle(curLickingCount);
			pet.SoundManager.PlayOneShot("lick", 0.7f);
			curLickingCount++;
		}
	}

	public override void OnUpdate()
	{
	}

	private void OnComeBack()
	{
		rotateByDistance.Reset();
		OnStateComplete();
	}

	private IEnumerator UpdateCameraPosition()
	{
		Camera curCamera = Camera.main;
		Vector3 preLookAtPosition = curCamera.transform.position + curCamera.transform.forward;
		while (true)
		{
			// Moving 30% of the way toward the tongue each frame gives an eased camera turn
			// instead of a snap. The loop runs until the task is stopped.
			Vector3 newLookAtPosition = Vector3.Lerp(preLookAtPosition, petTongue.position, 0.3f);
			Camera.main.transform.LookAt(newLookAtPosition);
			preLookAtPosition = newLookAtPosition;
			yield return 1;
		}
	}

	public void SetRunToPosition(Transform cameraPosition)
	{
		runToPosition = cameraPosition.position;
	}

	public void SetLookAtTarget(Transform target)
	{
		petTongue = target;
	}

	public void SetLickingParticle(PetLickingParticle lickingParticle)
	{
		this.lickingParticle = lickingParticle;
	}

	public override void OnLateUpdate()
	{
		if (enableRotation)
		{
			rotateByDistance.UpdateRotation();
		}
		AdjustMoveAnimation();
	}

	private void DisableNavMeshAgent()
	{
		if (pet.IsNavMeshAgentEnabled())
		{
			pet.DisableNavMeshAgent();
		}
	}

	private void StartToLick()
	{
		DisableNavMeshAgent();
		// Unsubscribed so the handler fires only once per run.
		rotateByDistance.OnRotationEnd -= StartToLick;
		LeanTween.rotateY(pet.gameObject, 180f, 0.3f);
		pet.animationManager.CrossFadeAnimation("RunAndLick", 0.3f);
		if (lookAtTask != null)
		{
			lookAtTask.Stop();
		}
		lookAtTask = new Task(UpdateCameraPosition(), true);
		isLicking = true;
	}

	public void OnRunAndLickEnd()
	{
		RunBack();
		lookAtTask.Stop();
		isLicking = false;
		if (this.OnLickEnd != null)
		{
			this.OnLickEnd();
		}
		pet.EnableNavMeshAgent();
		navMeshAgent.ResetPath();
		navMeshAgent.SetDestination(startPosition);
		// A fresh helper is needed because the earlier one captured the outward destination on its
		// first update and never reads it again.
		rotateByDistance = new PetRotateByTime(pet);
		rotateByDistance.OnRotationEnd += OnComeBack;
	}

	private void RunBack()
	{
		curTargetPosition = startPosition;
		pet.animationManager.CrossFadeAnimation(PetAnimationNames.run, 0.3f);
		enableRotation = true;
		rotateByDistance.Reset();
	}
}
