/*
 * Walks the pet at a fixed speed of 0.6 to a destination with the walk animation, optionally
 * turning it by distance each late update. Arrival, when the agent has no path, is checked before
 * rotation, so it ends the state even while rotating, after resetting the rotate behaviour.
 * Completion and exit both stop and disable the agent.
 */
using System;
using UnityEngine;

public class PetPlayRoomWalkToState : PetBaseState
{
    protected const float walkingSpeed = 0.6f;
    private Vector3 walkingDestination;
    private NavMeshAgent navMeshAgent;
    private PetRotateBehavior rotateBehaviour;
    private bool rotateEnabled;

    public PetPlayRoomWalkToState()
    {
        OnStarted += OnStart;
        OnCompleted += DisableNavMeshAgent;
        OnExited += DisableNavMeshAgent;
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
        pet.MoodManager.StartAllMoods();
        pet.animationManager.CrossFadeAnimation(PetAnimationNames.walk, 0.1f);

        //LookAt Destination
        rotateBehaviour = new PetRotateByDistance(pet, 0.5f);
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
