/*
 * Sends the pet with the nav agent toward a given point while turning it by time, with head and
 * eye locks freed for the state's duration. The turn runs in OnLateUpdate until PetRotateByTime
 * raises OnRotationEnd, after which the idle animation plays. The move animation is adjusted on
 * every late update, and both locks are restored on exit.
 */
using UnityEngine;

public class PetPlayRoomLookAtMouseState : PetMoveState
{
    private PetRotateByTime rotateBehaviour;
    private Vector3 moveTarget;
    private bool startRotate;
    private bool isRotatingComplete;

    public PetPlayRoomLookAtMouseState(Vector3 moveTo)
    {
        stateName = StateEnum.LookAtBall;
        moveTarget = moveTo;
        OnStarted += OnStart;
        OnExited += OnExit;
    }

    private void OnStart()
    {
        pet.EnableNavMeshAgent();
        pet.GetNavMeshAgent().SetDestination(moveTarget);
        pet.MoodManager.StartAllMoods();

        rotateBehaviour = new PetRotateByTime(pet, Mathf.PI);
        rotateBehaviour.OnRotationEnd += OnRotateComplete;
        startRotate = true;
        pet.HeadController.SetLockEyes(false);
        pet.HeadController.SetLockHead(false);
        InitRunAnimation();
    }

    private void OnExit()
    {
        pet.HeadController.SetLockEyes(true);
        pet.HeadController.SetLockHead(true);
    }

    private void OnRotateComplete()
    {
        isRotatingComplete = true;
        pet.animationManager.CrossFadeAnimation("Idle", 0.1f);
    }

    public override void OnLateUpdate()
    {
        // startRotate is only set in OnStart, so no rotation is attempted before the rotate
        // behaviour exists.
        if (startRotate && !isRotatingComplete)
        {
            rotateBehaviour.UpdateRotation();
        }
        AdjustMoveAnimation();
    }
}
