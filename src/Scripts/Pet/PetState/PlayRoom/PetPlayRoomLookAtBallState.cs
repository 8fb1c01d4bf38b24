/*
 * Turns the pet in place toward a point, then plays an excited look. OnBallThrownToBasket plays a
 * score celebration with cheer and applause, and either OnScoreHappyComplete or OnBallTrown
 * completes the state. With the nav agent disabled, PlayRoomRotate turns the pet each late update
 * until its completion event fires.
 */
using UnityEngine;

public class PetPlayRoomLookAtBallState : PetMoveState
{
    private Vector3 rotateTargetDirection;
    private PlayRoomRotate rotateBehaviour;
    private Vector3 lookTarget;
    private bool startRotate;
    private bool isRotatingComplete = false;

    public PetPlayRoomLookAtBallState(Vector3 target)
    {
        stateName = StateEnum.LookAtBall;
        lookTarget = target;
        OnStarted += OnStart;
        OnExited += OnExit;
    }

    void OnStart()
    {
        // The target is moved to the pet's height, so the direction is horizontal and the turn
        // stays around Y.
        rotateTargetDirection = Vector3Helper.ModifyY(lookTarget, pet.transform.position.y) - pet.transform.position;
        pet.DisableNavMeshAgent();
        pet.MoodManager.StartAllMoods();
        rotateBehaviour = new PlayRoomRotate(pet.transform, rotateTargetDirection, Mathf.PI);
        rotateBehaviour.OnRotateComplete += OnRotateComplete;
        startRotate = true;
        pet.HeadController.SetLockEyes(false);
        pet.HeadController.SetLockHead(false);

        InitWalkAnimation();
    }

    void OnExit()
    {
        pet.HeadController.SetLockEyes(true);
        pet.HeadController.SetLockHead(true);
        // Stops the sounds started in OnBallThrownToBasket in case the state ends while they are
        // still playing.
        pet.SoundManager.Stop("cheer");
        pet.SoundManager.Stop("applaud");
    }

    void OnRotateComplete()
    {
        isRotatingComplete = true;
        pet.animationManager.CrossFadeAnimation("ExcitedLookAtBall");
    }

    public override void OnLateUpdate()
    {
        if (startRotate && !isRotatingComplete)
        {
            rotateBehaviour.UpdateRotation();
        }

        AdjustMoveAnimation();
    }

    public void OnBallThrownToBasket()
    {
        pet.animationManager.CrossFadeAnimation("ScoreHappy");
        pet.SoundManager.Play("cheer", 0.8f, false);
        pet.SoundManager.Play("applaud", 1f, false);
    }

    public void OnScoreHappyComplete()
    {
        OnStateComplete();
    }

    public void OnBallTrown()
    {
        OnStateComplete();
    }
}
