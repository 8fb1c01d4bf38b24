/*
 * Drives the pet through one attempt at a bubble. On start the head follows the bubble, and then
 * either the pet runs on the nav mesh to the bubble's fly destination and jumps when it arrives,
 * or it jumps at once if it is already close. OnLateUpdate checks for arrival only during the
 * GoingToBubble phase. A burst during the run ends the state early. After a jump, a call to
 * OnJumpAtBubbleComplete either raises OnJumpAtBubbleFailed or grants the bubble reward, and then
 * completes the state.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetPlayRoomBubbleJumpState : PetBaseState
{

    private enum JumpAnimationName
    {
        JumpAtBubble1,
        JumpAtBubble2,
        JumpAtBubble3,
        JumpAtBubble4,
        None
    }

    /// <summary>
    /// Only GoingToBubble lets a burst end the state and lets OnLateUpdate check for arrival;
    /// JumpingAtBubble waits for OnJumpAtBubbleComplete.
    /// </summary>
    private enum JumpStatePhase
    {
        GoingToBubble,
        JumpingAtBubble
    }

    private NavMeshAgent navMeshAgent;
    private PetRotateBehavior rotateByDistance;
    private PlayRoomBubble bubbleToBurst;
    private float runSpeed = 1.7f;
    private PetHeadController headController;
    private JumpStatePhase statePhase;
    // Used to make sure I don't play the same animation twice in a row.
    private static JumpAnimationName lastAnimationName = JumpAnimationName.None;
    private RandomList<JumpAnimationName> randomJumpAnimationNames;

    public delegate void PetPlayRoomBubbleJumpStateHandler(PlayRoomBubble bubble);
    public event PetPlayRoomBubbleJumpStateHandler OnJumpAtBubbleFailed;

    public PetPlayRoomBubbleJumpState(PlayRoomBubble bubbleToBurst)
    {
        // Enum.GetValues yields all five values, None included, and the list is then wrapped so
        // GetAny can draw from it.
        List<JumpAnimationName> jumpAnimationNames = new List<JumpAnimationName>(
        (JumpAnimationName[])System.Enum.GetValues(typeof(JumpAnimationName))
        );
        this.randomJumpAnimationNames = new RandomList<JumpAnimationName>(jumpAnimationNames);
        // Never play the None animation, it's just used to  
        // track the last played animation.
        this.randomJumpAnimationNames.RemoveFromRemaining(JumpAnimationName.None);

        this.bubbleToBurst = bubbleToBurst;
        // Subscribed from construction, so the state sees a burst for its whole lifetime; the
        // failure branch of OnJumpAtBubbleComplete removes this handler.
        this.bubbleToBurst.OnBubbleBurst += HandleOnBubbleBurst;

        this.OnStarted += HandleOnStarted;
        this.OnCompleted += HandleOnCompleted;
        // Exiting releases the head whether or not the state completed.
        this.OnExited += StopWatchingBubble;
    }

    /// <summary>
    /// A burst always frees the head, but it ends the state only while the pet is still running;
    /// during a jump the state waits for OnJumpAtBubbleComplete.
    /// </summary>
    private void HandleOnBubbleBurst(PlayRoomBubble bubble)
    {
        StopWatchingBubble();
        if (AssertStatePhase(JumpStatePhase.GoingToBubble))
        {
            OnStateComplete();
        }
    }

    private bool AssertStatePhase(JumpStatePhase statePhase)
    {
        bool result = this.statePhase == statePhase;
        return result;
    }

    private void SetStatePhase(JumpStatePhase statePhase)
    {
        this.statePhase = statePhase;
    }

    private void HandleOnStarted()
    {
        // The agent is enabled before its reference is taken and its speed is set. headController
        // must be assigned here before StartWatchingBubble uses it.
        pet.EnableNavMeshAgent();
        this.navMeshAgent = pet.GetNavMeshAgent();
        this.navMeshAgent.speed = this.runSpeed;
        this.rotateByDistance = new PetRotateByDistance(this.pet, 0.5f);
        this.headController = this.pet.HeadController;

        StartWatchingBubble();

        // Example: pet at (0,0,0) and fly destination at (0.3,2,0.1). Y is flattened, the squared
        // distance is 0.09+0.01=0.10, which is not above 0.1, so the pet jumps in place.
        bool isAwayFromBubble = AssertAwayFromBubble();
        if (isAwayFromBubble)
        {
            StartGoingToBubble();
        }
        else
        {
            StartJumpingAtBubble();
        }
    }

    private bool AssertAwayFromBubble()
    {
        bool result = false;
        Vector3 petPosition = pet.transform.position;
        Vector3 bubbleFlyDestination = this.bubbleToBurst.GetBubbleFlyDestination();
        // For the next step we only calculate the distance on the XZ plane, so
        // make sure both vectors are in the same Y axis
        bubbleFlyDestination = Vector3Helper.ModifyY(
            bubbleFlyDestination,
            petPosition.y
        );
        float distanceToBubbleSqr = (petPosition - bubbleFlyDestination).sqrMagnitude;
        // The threshold is a squared distance, so the cutoff is about 0.32 units on the XZ plane.
        if (distanceToBubbleSqr > 0.1)
        {
            result = true;
        }
        return result;
    }

    private void HandleOnCompleted()
    {
        // The agent enabled in HandleOnStarted stays on through the jump and is shut down here
        // when the state completes.
        if (pet.IsNavMeshAgentEnabled())
        {
            this.navMeshAgent.Stop();
            pet.DisableNavMeshAgent();
        }
    }

    public override void OnLateUpdate()
    {
        bool isGoingToBubble = AssertStatePhase(JumpStatePhase.GoingToBubble);
        if (isGoingToBubble)
        {
            bool isTargetReached = AssertTargetReached();
            if (isTargetReached)
            {
                // Arrival moves the phase to JumpingAtBubble, so later frames no longer steer or
                // check for arrival.
                this.rotateByDistance.Reset();
                StartJumpingAtBubble();
            }
            else
            {
                rotateByDistance.UpdateRotation();
            }
        }
    }

    private void StartWatchingBubble()
    {
        this.headController.SetLockHead(false);
        this.headController.SetLockEyes(false);
        this.headController.FollowTarget(this.bubbleToBurst.transform);
    }

    private void StopWatchingBubble()
    {
        this.headController.StopFollowingTarget();
        this.headController.SetLockHead(true);
        this.headController.SetLockEyes(true);
    }

    private void StartGoingToBubble()
    {
        SetStatePhase(JumpStatePhase.GoingToBubble);
        this.pet.animationManager.CrossFadeAnimation(PetAnimationNames.run, 0.1f);
        this.navMeshAgent.SetDestination(this.bubbleToBurst.GetBubbleFlyDestination());
    }

    private void StartJumpingAtBubble()
    {
        SetStatePhase(JumpStatePhase.JumpingAtBubble);
        JumpAnimationName animationName;
        // Draws again until the pick differs from the previous jump. Example: if JumpAtBubble2
        // played last, another JumpAtBubble2 is redrawn, while any of the other three is accepted.
        do
        {
            animationName = this.randomJumpAnimationNames.GetAny();
        } while (animationName == lastAnimationName);
        lastAnimationName = animationName;
        this.pet.animationManager.CrossFadeAnimation(
            animationName.ToString(), 0.3f
        );
        this.pet.SoundManager.PlayOneShot("jump");
    }

    public void OnJumpAtBubbleComplete()
    {
        // A non-null bubbleToBurst takes the failure path: listeners receive the bubble, and this
        // state stops listening for its burst. The other path reports the burst to the reward
        // manager and to the thinking controller.
        if (bubbleToBurst != null)
        {
            // If the bubble is not null, then let's wait for it to burst and let 
            // the controller know that he didn't get the reward he was expecting.
            if (OnJumpAtBubbleFailed != null)
            {
                OnJumpAtBubbleFailed(bubbleToBurst);
            }
            bubbleToBurst.OnBubbleBurst -= HandleOnBubbleBurst;
        }
        else
        {
            PlayRoomBubbleBlowerRewardManager rewardManager = PlayRoomBubbleBlowerRewardManager.GetManager();
            rewardManager.OnBubbleBurstByToto();
			this.pet.ThinkingController.HandleOnActivityCompleted(RoomActivityType.BubbleBlower);
        }
        OnStateComplete();
    }

    private bool AssertTargetReached()
    {
        // Arrival is read as the agent holding no path and computing none.
        bool reached = !navMeshAgent.hasPath && !navMeshAgent.pathPending;
        return reached;
    }

}
