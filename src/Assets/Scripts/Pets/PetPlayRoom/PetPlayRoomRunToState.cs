/*
 * Runs the pet at a fixed speed of 1.7 to a destination with the nav agent. It can turn the pet by
 * distance toward a rotate target's forward, and completes when the agent no longer has a path.
 * Arrival is checked before rotation, so reaching the destination resets the rotate behaviour and
 * ends the state even while rotation is enabled. The agent is stopped and disabled on completion
 * or exit.
 */
using System;
using UnityEngine;

public class PetPlayRoomRunToState : PetBaseState
{
    protected const float walkingSpeed = 1.7f;
    private Vector3 walkingDestination;
    private NavMeshAgent navMeshAgent;
    private PetRotateBehavior rotateBehaviour;
    private Transform rotateTarget;
    private bool rotateEnabled;

    public PetPlayRoomRunToState()
    {
        OnStarted += OnStart;
        OnCompleted += DisableNavMeshAgent;
        OnExited += DisableNavMeshAgent;
    }

    public void SetWalkingDestination(Vector3 walkingDestination)
    {
        this.walkingDestination = walkingDestination;
    }

    public void EnableRotateBehaviour(Transform rotateTarget = null)
    {
        ToggleRotateBehaviour(true);

        // A null argument keeps any rotate target set earlier.
        if (rotateTarget != null)
        {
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

    private void DisableNavMeshAgent()
    {
        // The enabled check means a second call, once the agent is already disabled, does nothing.
        if (pet.IsNavMeshAgentEnabled())
        {
            navMeshAgent.Stop();
            pet.DisableNavMeshAgent();
        }
    }

    private void OnStart()
    {
        pet.EnableNavMeshAgent();
        navMeshAgent = pet.GetNavMeshAgent();
        navMeshAgent.speed = walkingSpeed;
        navMeshAgent.SetDestination(walkingDestination);

        pet.animationManager.CrossFadeAnimation(PetAnimationNames.run, 0.1f);

        //LookAt Destination
        rotateBehaviour = new PetRotateByDistance(pet, 0.5f);
        // Without a rotate target, no forward direction is given to the behaviour here.
        if (rotateTarget != null)
        {
            rotateBehaviour.SetForwardDirection(rotateTarget.forward);
        }
    }

    public override void OnLateUpdate()
    {
        if (AssertTargetReached())
        {
            rotateBehaviour.Reset();
            OnStateComplete();
        }
        else if (rotateEnabled)
        {
            rotateBehaviour.UpdateRotation();
        }
    }

    private Boolean AssertTargetReached()
    {
        // Reached means the agent has no path and is not computing one.
        var isReached = !navMeshAgent.hasPath && !navMeshAgent.pathPending;
        return isReached;
    }
}
