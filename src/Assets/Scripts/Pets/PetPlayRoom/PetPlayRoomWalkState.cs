/*
 * Walks the pet to a destination with the nav agent and frees head and eye locks while walking,
 * restoring them on exit. With rotation enabled, it turns the pet by time and completes from
 * OnRotationEnd; otherwise it completes when the agent has no path. Speed and destination are read
 * in OnStart, so set them before start. SetRotateTargetDirection works only after start creates
 * the rotate behaviour.
 */
using System;
using UnityEngine;

public class PetPlayRoomWalkState : PetMoveState
{
    private Vector3 walkingDestination;
    private NavMeshAgent navMeshAgent;
    private PetRotateBehavior rotateBehaviour;
    private bool rotateEnabled;
    /// <summary>
    /// Default 1.6; SetWalkingSpeed only reaches the agent at the next start.
    /// </summary>
    protected float walkingSpeed = 1.6f;

    public PetPlayRoomWalkState()
    {
        stateName = StateEnum.WalkToState;
        OnStarted += OnStart;
        OnCompleted += DisableNavMeshAgent;
        // Exit restores the locks but leaves the agent enabled; only completion disables it.
        OnExited += OnExit;
    }

    public void SetRotateTargetDirection(Vector3 targetDir)
    {
        rotateBehaviour.SetForwardDirection(targetDir);
    }

    public void SetWalkingSpeed(float newSpeed)
    {
        walkingSpeed = newSpeed;
    }

    public void SetWalkingDestination(Vector3 walkingDestination)
    {
        this.walkingDestination = walkingDestination;
    }

    public void EnableRotateBehaviour()
    {
        ToggleRotateBehaviour(true);
    }

    public void DisableRotateBehaviour()
    {
        ToggleRotateBehaviour(false);
    }

    private void ToggleRotateBehaviour(bool isEnabled)
    {
        rotateEnabled = isEnabled;
    }

    private void DisableNavMeshAgent()
    {
        if (pet.IsNavMeshAgentEnabled())
        {
            // Uses the agent cached in OnStart.
            navMeshAgent.Stop();
            pet.DisableNavMeshAgent();
        }
    }

    private void OnStart()
    {
        pet.EnableNavMeshAgent();
        navMeshAgent = pet.GetNavMeshAgent();
        navMeshAgent.SetDestination(walkingDestination);
        pet.MoodManager.StartAllMoods();

        // 0.6·PI rad/s is about 108° per second, slower than the run state's PI.
        rotateBehaviour = new PetRotateByTime(pet, Mathf.PI * 0.6f);
        rotateBehaviour.OnRotationEnd += OnStateComplete;

        pet.HeadController.SetLockEyes(false);
        pet.HeadController.SetLockHead(false);
        InitWalkAnimation();
        // Speed is applied after the walk animation is set up.
        navMeshAgent.speed = walkingSpeed;
    }

    private void OnExit()
    {
        pet.HeadController.SetLockEyes(true);
        pet.HeadController.SetLockHead(true);
    }

    public override void OnLateUpdate()
    {
        // While rotating, arrival is not tested, so completion comes only from the rotation's end
        // event.
        if (rotateEnabled)
        {
            rotateBehaviour.UpdateRotation();
        }
        else if (AssertTargetReached())
        {
            OnStateComplete();
        }
        AdjustMoveAnimation();
    }

    private Boolean AssertTargetReached()
    {
        var isReached = !navMeshAgent.hasPath && !navMeshAgent.pathPending;
        return isReached;
    }

    /// <summary>
    /// Sets the facial layer's weight to zero, so that layer stops affecting the pose.
    /// </summary>
    public void OnRefuseAnimationEnd()
    {
        pet.animationManager.SetLayerWeight(PetAnimationNames.facialLayer, 0f);
    }
}
