/*
 * Makes the pet watch a bubble in flight and, if it stands away from where the bubble will land,
 * run there after a one-second pause. On start the head follows the bubble and the state
 * subscribes to the bubble's burst, which completes the state. Completing and exiting both
 * unsubscribe, release the head and shut down the agent. OnLateUpdate steps from
 * WatchingBeforeGoingToBubbleDestination to GoingToBubbleDestination, and back to Watching on
 * arrival.
 */
using UnityEngine;

public class PetPlayRoomBubbleWatchingState : PetBaseState
{
    private enum WatchingStatePhase
    {
        Watching,
        WatchingBeforeGoingToBubbleDestination,
        GoingToBubbleDestination
    }

    private PlayRoomBubble bubbleToWatch;
    private PetHeadController headController;
    private NavMeshAgent navMeshAgent;
    private PetRotateBehavior rotateByDistance;
    /// <summary>
    /// Agent speed for the run to the bubble's destination, paired with the run animation.
    /// </summary>
    private float walkSpeed = 1.7f;
    /// <summary>
    /// Defaults to Watching, where OnLateUpdate does nothing. It stays there if the pet starts near
    /// the destination.
    /// </summary>
    private WatchingStatePhase statePhase;
    private float startTime;

    public PetPlayRoomBubbleWatchingState(PlayRoomBubble bubbleToWatch)
    {
        this.OnStarted += HandleOnStarted;
        // Completion and exit run the same cleanup, so the burst subscription and the head lock
        // are restored however the state ends.
        this.OnCompleted += HandleOnCompletedOnExited;
        this.OnExited += HandleOnCompletedOnExited;
        this.bubbleToWatch = bubbleToWatch;
    }

    private bool AssertStatePhase(WatchingStatePhase statePhase)
    {
        bool result = this.statePhase == statePhase;
        return result;
    }

    private void SetStatePhase(WatchingStatePhase statePhase)
    {
        this.statePhase = statePhase;
    }

    private void HandleOnStarted()
    {
        pet.animationManager.CrossFadeAnimation("Idle", 0.1f);
        headController = pet.HeadController;

        // Must follow the headController assignment above; it also hooks the burst event.
        StartWatchingBubble();

        if (AssertAwayFromBubbleDestination())
        {
            SetStatePhase(WatchingStatePhase.WatchingBeforeGoingToBubbleDestination);
            startTime = Time.time;

            rotateByDistance = new PetRotateByDistance(pet, 0.5f);
            navMeshAgent = pet.GetNavMeshAgent();
            navMeshAgent.speed = walkSpeed;
            pet.EnableNavMeshAgent();
        }
    }

    private void HandleOnCompletedOnExited()
    {
        StopWatchingBubble();
        if (pet.IsNavMeshAgentEnabled())
        {
            this.navMeshAgent.Stop();
            pet.DisableNavMeshAgent();
        }
    }

    /// <summary>
    /// A burst in any phase ends the state, including in the middle of the run.
    /// </summary>
    private void HandleOnBubbleBurst(PlayRoomBubble bubbleToWatch)
    {
        OnStateComplete();
    }

    public override void OnLateUpdate()
    {
        switch (statePhase)
        {
            case WatchingStatePhase.WatchingBeforeGoingToBubbleDestination:
                bool isTimeToGo = AssertTimeBeforeGoingPassed();
                if (isTimeToGo)
                {
                    StartGoingToBubbleDestination();
                }
                break;
            case WatchingStatePhase.GoingToBubbleDestination:
                bool isTargetReached = AssertTargetReached();
                if (isTargetReached)
                {
                    SetStatePhase(WatchingStatePhase.Watching);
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
        float timeBeforeGoing = 1;
        float currentTime = Time.time - this.startTime;
        // Example: if the state started at Time.time 5.0, the run begins at the first late update
        // after 6.0.
        if (currentTime > timeBeforeGoing)
        {
            result = true;
        }
        return result;
    }

    private bool AssertAwayFromBubbleDestination()
    {
        bool result = false;
        Vector3 petPosition = pet.transform.position;
        Vector3 bubbleFlyDestination = this.bubbleToWatch.GetBubbleFlyDestination();
        // For the next step we only calculate the distance on the XZ plane, so
        // make sure both vectors are in the same Y axis
        bubbleFlyDestination = Vector3Helper.ModifyY(
            bubbleFlyDestination,
            petPosition.y
        );
        float distanceToBubbleSqr = (petPosition - bubbleFlyDestination).sqrMagnitude;
        // Squared 0.5 means about 0.71 units on XZ. Example: a destination 0.6 units away gives
        // 0.36, so the pet just stands and watches.
        if (distanceToBubbleSqr > 0.5f)
        {
            result = true;
        }
        return result;
    }

    private bool AssertTargetReached()
    {
        bool reached = !navMeshAgent.hasPath && !navMeshAgent.pathPending;
        return reached;
    }

    private void StartGoingToBubbleDestination()
    {
        SetStatePhase(WatchingStatePhase.GoingToBubbleDestination);
        // The destination is read again here rather than reused from the start check.
        Vector3 bubbleFlyDestination = this.bubbleToWatch.GetBubbleFlyDestination();
        this.navMeshAgent.SetDestination(bubbleFlyDestination);
        pet.animationManager.CrossFadeAnimation(
            PetAnimationNames.run, 0.1f
        );
    }

    private void StartWatchingBubble()
    {
        this.headController.SetLockHead(false);
        this.headController.SetLockEyes(false);
        this.headController.FollowTarget(this.bubbleToWatch.transform);
        this.bubbleToWatch.OnBubbleBurst += HandleOnBubbleBurst;
    }

    private void StopWatchingBubble()
    {
        this.headController.StopFollowingTarget();
        this.headController.SetLockHead(true);
        this.headController.SetLockEyes(true);
        // Matches the += in StartWatchingBubble; this runs on both completion and exit.
        this.bubbleToWatch.OnBubbleBurst -= HandleOnBubbleBurst;
    }
}
