/*
 * Runs the pet's climb onto the diving board and hands off to a jump into the water. OnStart
 * begins the climb at once: the dock button is flipped and locked, the climb animation, mushroom
 * animation and climb sound start, and the pet's position is recorded. OnClimbingAnimationComplete
 * only raises a flag. OnLateUpdate picks up that flag and starts PetJumpingIntoWaterState, aimed
 * at the mushroom end point's position and forward direction.
 */
using UnityEngine;

public class PetMoveToDivingBoardState : PetBaseState
{
    private bool    climbingFinished;
    private Vector3 recordedPosition;

    public PetMoveToDivingBoardState()
    {
        stateName      =  StateEnum.MoveToDivingBoard;
        OnStarted     += OnStart;
        OnExited      += OnExit;
    }

    private void OnStart()
    {
        climbingFinished               = false;
        ClimbToDivingBoard();
        recordedPosition               = pet.transform.position;
    }

    private void OnExit()
    {

    }

    private void WalkToDivingBoardBottom()
    {
        // Moves the pet linearly along moveToDivingBoardPath over 2 seconds while swimming. On
        // completion LeanTween calls OnAnimationEvent on the pet object with
        // "OnMovedToDivingBoardBottom".
        LeanTweenParams lParam = new LeanTweenParams();
        lParam.easeType            =   LeanTweenType.linear;
        lParam.onCompleteTarget    =   pet.gameObject;
        lParam.onComplete          =   "OnAnimationEvent";
        lParam.onCompleteParams    =   "OnMovedToDivingBoardBottom";
        LeanTween.move(pet.gameObject, BathRoomMain.Instance().bathRoomDiving.moveToDivingBoardPath.vec3, 2f, lParam.ToHash());
        pet.animationManager.CrossFadeAnimation("Swim", 0.2f);
    }

    private void ClimbToDivingBoard()
    {
        BathRoomMain.Instance().dock.FlipButton();
        BathRoomMain.Instance().dock.SetLock(true);
        pet.animationManager.CrossFadeAnimation("ClimbToBoard", 0.2f);
        BathRoomMain.Instance().bathRoomDiving.mushRoom.PlayAnimation();
        pet.SoundManager.PlayOneShot("climbtoboard");
    }
    
    /// <summary>
    /// Repeats OnStart's climb steps: the climb begins and the position is recorded from wherever
    /// the pet now stands.
    /// </summary>
    public void OnMovedToDivingBoardBottom()
    {
        Debug.Log("OnMovedToDivingBoardBottom!");
        ClimbToDivingBoard();
        recordedPosition               = pet.transform.position;
    }

    public void OnClimbingAnimationComplete()
    {
        Debug.Log("OnClimbingAnimationComplete");
        climbingFinished = true;
    }

    /// <summary>
    /// The flag is cleared before the new state starts, so one completed climb starts exactly one
    /// jump state.
    /// </summary>
    public override void OnLateUpdate()
    {
        if (climbingFinished)
        {
            climbingFinished = false;
            Vector3 newDest = BathRoomMain.Instance().bathRoomDiving.mushRoom.endPoint.position;
            Vector3 rotationDirection = BathRoomMain.Instance().bathRoomDiving.mushRoom.endPoint.forward;
            BathRoomMain.Instance().pet.stateMachine.StartState(new PetJumpingIntoWaterState(newDest, rotationDirection));
        }
    }

    public void OnJumpToDivingBoard()
    {
        BathRoomMain.Instance().soundManager.PlayOneShot("jumptoboard");
    }
}
