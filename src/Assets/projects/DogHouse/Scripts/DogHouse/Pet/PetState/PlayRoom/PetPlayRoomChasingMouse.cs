/*
 * Chases a moving target on the nav mesh with the run blend animation, refreshing the destination
 * about every 0.1 seconds while the mouse runs. Once OnMouseStopRunning switches to the final
 * target, the pet pounces once within 1 unit and stops its own update logic within 0.15 units. The
 * state completes only through OnLookForMouseComplete; OnPounceMouseComplete just forwards to
 * onPounceMouseEnd. The head follows lookingAtTarget with a wider angle and a faster speed until
 * the pounce or exit restores 30 degrees and speed 1.
 */
using UnityEngine;

public class PetPlayRoomChasingMouse : PetMoveState
{
    private float runningSpeed = 2f;
    private float stoppingDistance = 0.15f;
    private float playingPounceDistance = 1f;
    private float timeToChangeTarget = 0.1f;

    private bool isPounceAnimationPlayed = false;
    private bool isMouseRunning = true;
    private float accTimeToChangeTarget;

    private Transform chasingTarget;
    private Transform finalChasingTarget;
    private Transform lookingAtTarget;

    private bool isRunning;

    public PetPlayRoomChasingMouse(Transform target, Transform finalTarget, Transform lookingTarget)
    {
        stateName = StateEnum.ChasingMouse;
        chasingTarget = target;
        finalChasingTarget = finalTarget;
        lookingAtTarget = lookingTarget;
        OnStarted += OnStart;
        OnExited += OnExit;
    }

    public event PetBaseState.PetStateEventHandler onPounceMouseEnd;

    void OnStart()
    {
        pet.EnableNavMeshAgent();
        pet.GetNavMeshAgent().SetDestination(chasingTarget.position);

        pet.HeadController.SetMaxHeadAngle(60);
        pet.HeadController.SetHeadFollowingSpeed(5f);
        pet.HeadController.FollowTarget(lookingAtTarget);
        pet.HeadController.SetLockHead(false);
        pet.HeadController.SetLockEyes(false);

        // Starting one period below zero makes the first refresh come after 0.1 s, since the first
        // destination was set above. Example at 0.033 s per frame: -0.1, -0.067, -0.034, -0.001,
        // then 0.032 triggers SetDestination and drops the value to -0.068.
        accTimeToChangeTarget = -timeToChangeTarget;

        isRunning = true;
        isMouseRunning = true;

        // InitRunAnimation sets agent speed 2 and acceleration 6, and registers the animator speed
        // reset for exit.
        InitRunAnimation();
    }

    void OnExit()
    {
        pet.DisableNavMeshAgent();
        StopLookingAtTarget();
    }

    public override void OnUpdate()
    {
        if (isRunning)
        {
            Running();
        }

    }

    public override void OnLateUpdate()
    {
        AdjustMoveAnimation();
    }

    private void Running()
    {
        // periodically update the destination, it is too consuming to SetDestination to frequenctly in running
        if (accTimeToChangeTarget < 0 && isMouseRunning)
        {
            accTimeToChangeTarget += Time.deltaTime;
            if (accTimeToChangeTarget >= 0)
            {
                accTimeToChangeTarget -= timeToChangeTarget;
                pet.GetNavMeshAgent().SetDestination(chasingTarget.position);
            }
        }

        // Full 3D distance, so a height difference counts, unlike the XZ checks in the bubble
        // states.
        float distanceToMouse = Vector3.Distance(finalChasingTarget.position, pet.transform.position);
        // adjust animation base on distance
        if (!isMouseRunning && !isPounceAnimationPlayed && distanceToMouse <= playingPounceDistance)
        {
            isPounceAnimationPlayed = true;
            pet.animationManager.CrossFadeAnimation("PounceMouse", 0.1f);
            pet.SoundManager.PlayOneShot("pouncemouse");
            StopLookingAtTarget();
        }

        if (!isMouseRunning && distanceToMouse <= stoppingDistance)
        {
            // Only halts Running; the agent, the animation blending and the state itself continue
            // until OnLookForMouseComplete.
            isRunning = false;
        }

    }

    private void StopLookingAtTarget()
    {
        pet.HeadController.SetMaxHeadAngle(30);
        pet.HeadController.SetHeadFollowingSpeed(1f);
        pet.HeadController.StopFollowingTarget();
        pet.HeadController.SetLockHead(true);
        pet.HeadController.SetLockEyes(true);
    }

    public void OnMouseStopRunning()
    {
        // Retargets at once. With isMouseRunning false, the periodic refresh no longer overrides
        // this destination.
        pet.GetNavMeshAgent().SetDestination(finalChasingTarget.position);
        isMouseRunning = false;
    }

    public void OnPounceMouseComplete()
    {
        if (onPounceMouseEnd != null) onPounceMouseEnd();
    }

    public void OnLookForMouseComplete()
    {
        OnStateComplete();
    }
}
