/*
 * Runs the pet to a destination with the nav agent. When rotation is enabled, it turns the pet by
 * time instead of checking arrival. The state completes on arrival when rotation is off, or
 * through OnRotationEnd when it is on. OnStart copies the destination, speed and rotate target
 * into the agent and a new PetRotateByTime, so set them first. SetRotateTargetDirection needs that
 * object and only works after start.
 */
using System;
using UnityEngine;

public class PetPlayRoomRunState : PetMoveState
{
    private Vector3 walkingDestination;
    private NavMeshAgent navMeshAgent;
    private PetRotateBehavior rotateBehaviour;
    private Transform rotateTarget;
    private bool rotateEnabled;
    /// <summary>
    /// Default 1.7; SetRunningSpeed only reaches the agent at the next start.
    /// </summary>
    protected float walkingSpeed = 1.7f;

    public PetPlayRoomRunState()
    {
        stateName = StateEnum.RunState;
        OnStarted += OnStart;
        OnCompleted += DisableNavMeshAgent;
        OnExited += DisableNavMeshAgent;
    }

    public void SetRotateTargetDirection(Vector3 targetDir)
    {
        rotateBehaviour.SetForwardDirection(targetDir);
    }
    
    public void SetRunningSpeed(float newSpeed)
    {
        walkingSpeed = newSpeed;
    }

    public void SetWalkingDestination(Vector3 walkingDestination)
    {
        this.walkingDestination = walkingDestination;
    }

    public void EnableRotateBehaviour(Transform rotateTarget = null)
    {
        ToggleRotateBehaviour(true);

        if (rotateTarget != null)
        {
            // A null argument keeps any rotate target set earlier.
            this.rotateTarget = rotateTarget;
        }
    }

    public void DisableRotateBehaviour()
    {
        ToggleRotateBehaviour(false);
    }

    private void ToggleRotateBehaviour(bool isEnabled)
    {
        rotateEnabled = isEnabled;
    }

    /// <summary>
    /// Empty, so completing or exiting this state leaves the nav agent enabled.
    /// </summary>
    private void DisableNavMeshAgent()
    {
    }

    private void OnStart()
    {
        pet.EnableNavMeshAgent();
        navMeshAgent = pet.GetNavMeshAgent();
        navMeshAgent.speed = walkingSpeed;
        navMeshAgent.SetDestination(walkingDestination);
        pet.MoodManager.StartAllMoods();

        rotateBehaviour = new PetRotateByTime(pet, Mathf.PI);
        rotateBehaviour.OnRotationEnd += OnStateComplete;
        if (rotateTarget != null)
        {
            rotateBehaviour.SetForwardDirection(rotateTarget.forward);
        }

        InitRunAnimation();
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
        // Reached means the agent has no path and is not computing one; this is also true whenever
        // the agent holds no path for any other reason.
        var isReached = !navMeshAgent.hasPath && !navMeshAgent.pathPending;
        return isReached;
    }
}
