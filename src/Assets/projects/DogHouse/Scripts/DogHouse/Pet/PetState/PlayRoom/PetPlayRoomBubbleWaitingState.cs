/*
 * Keeps the pet idling while it looks at the room camera, and walks it back to a given start
 * position when it is too far from it. If the pet starts away, it waits two seconds in
 * WaitingToGoToStartPosition and then walks on the nav mesh in GoingToStartPosition. On arrival it
 * returns to Waiting with the idle animation. OnLateUpdate drives these phases every frame.
 * Exiting releases the head and shuts down the agent if it is enabled. Nothing in this class
 * completes the state, so its end comes from outside.
 */
using UnityEngine;

public class PetPlayRoomBubbleWaitingState : PetBaseState
{
    private enum WaitingStatePhase
    {
        Waiting,
        WaitingToGoToStartPosition,
        GoingToStartPosition
    }

    private NavMeshAgent navMeshAgent;
    private PetRotateBehavior rotateByDistance;
    private float walkSpeed = 0.6f;
    private Transform startPosition;
    /// <summary>
    /// Defaults to Waiting, the idle phase in which OnLateUpdate does nothing. It stays there when
    /// the pet starts close to the start position.
    /// </summary>
    private WaitingStatePhase statePhase;
    private Transform cameraToLookAt;
    private PetHeadController headController;
    /// <summary>
    /// Time.time at start, used to delay the walk by two seconds.
    /// </summary>
    private float startTime;

    public PetPlayRoomBubbleWaitingState(Transform startPosition)
    {
        this.startPosition = startPosition;
        // The camera transform is resolved once, at construction.
        this.cameraToLookAt = RoomActivityController.GetController().GetCameraManager().transform;
        OnStarted += HandleOnStarted;
        OnExited += HandleOnExited;
    }

    private bool AssertStatePhase(WaitingStatePhase statePhase)
    {
        bool result = this.statePhase == statePhase;
        return result;
    }

    private void SetStatePhase(WaitingStatePhase statePhase)
    {
        this.statePhase = statePhase;
    }

    private void HandleOnStarted()
    {
        pet.animationManager.CrossFadeAnimation("Idle", 0.3f);
        headController = pet.HeadController;

        StartLookingAtCamera();

        // The agent, its speed and the rotation helper are set up only when the pet must walk;
        // otherwise navMeshAgent stays unset.
        if (AssertAwayFromStartPosition())
        {
            SetStatePhase(WaitingStatePhase.WaitingToGoToStartPosition);
            startTime = Time.time;

            rotateByDistance = new PetRotateByDistance(pet, 0.5f);
            navMeshAgent = pet.GetNavMeshAgent();
            navMeshAgent.speed = walkSpeed;
            pet.EnableNavMeshAgent();
        }
    }

    private void HandleOnExited()
    {
        StopLookingAtCamera();
        if (pet.IsNavMeshAgentEnabled())
        {
            this.navMeshAgent.Stop();
            pet.DisableNavMeshAgent();
        }
    }

    public override void OnLateUpdate()
    {
        switch (statePhase)
        {
            // Example: if the state started at Time.time 10.0, the walk begins on the first late
            // update after 12.0, because the check is strictly greater than 2.
            case WaitingStatePhase.WaitingToGoToStartPosition:
                bool isTimeToGo = AssertTimeBeforeGoingPassed();
                if (isTimeToGo)
                {
                    StartGoingToStartPosition();
                }
                break;
            case WaitingStatePhase.GoingToStartPosition:
                bool isTargetReached = AssertTargetReached();
                if (isTargetReached)
                {
                    // Back in Waiting, later frames idle while the head keeps following the
                    // camera.
                    SetStatePhase(WaitingStatePhase.Waiting);
                    pet.animationManager.CrossFadeAnimation("Idle", 0.3f);
                    rotateByDistance.Reset();
                }
                else
                {
                    rotateByDistance.UpdateRotation();
                }
                break;
        }
    }

    private bool AssertTimeBeforeGoingPassed()
    {
        bool result = false;
        float timeBeforeGoing = 2;
        float currentTime = Time.time - this.startTime;
        if (currentTime > timeBeforeGoing)
        {
            result = true;
        }
        return result;
    }

    private bool AssertAwayFromStartPosition()
    {
        bool result = false;
        Vector3 petPosition = pet.transform.position;
        Vector3 adjustStartPosition = this.startPosition.position;
        // For the next step we only calculate the distance on the XZ plane, so
        // make sure both vectors are in the same Y axis
        adjustStartPosition = Vector3Helper.ModifyY(
            adjustStartPosition,
            petPosition.y
        );
        float distanceToStartSqr = (petPosition - adjustStartPosition).sqrMagnitude;
        // This is a squared distance, so the pet counts as away beyond about 0.32 units on XZ;
        // height is ignored.
        if (distanceToStartSqr > 0.1)
        {
            result = true;
        }
        return result;
    }

    private bool AssertTargetReached()
    {
        // Treated as arrival when the agent has no path and none pending.
        bool reached = !navMeshAgent.hasPath && !navMeshAgent.pathPending;
        return reached;
    }

    private void StartGoingToStartPosition()
    {
        SetStatePhase(WaitingStatePhase.GoingToStartPosition);
        pet.animationManager.CrossFadeAnimation(PetAnimationNames.walk, 0.1f);
        this.navMeshAgent.SetDestination(startPosition.position);
    }

    private void StartLookingAtCamera()
    {
        this.headController.SetLockHead(false);
        this.headController.SetLockEyes(false);
        this.headController.FollowTarget(this.cameraToLookAt);
    }

    private void StopLookingAtCamera()
    {
        this.headController.StopFollowingTarget();
        this.headController.SetLockHead(true);
        this.headController.SetLockEyes(true);
    }
}
