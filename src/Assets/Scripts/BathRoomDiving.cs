/*
 * Starts the diving-board mini-game. Enter sends the pet swimming at speed 1.2 to the climbing
 * start point, and on arrival OnSwimmingComplete hands over to PetMoveToDivingBoardState. Exit
 * does nothing, and AbnormalExit only raises abnormalExitEvent to its listeners.
 */
using UnityEngine;

public class BathRoomDiving : BathRoomMiniGame
{
    public BathRoomDivingBoard divingBoard;
    public BathRoomMushroom mushRoom;

    public event BathRoomMiniGame.AbnormalExitHandler abnormalExitEvent;

    public LeanTweenPath moveToDivingBoardPath;

    public Transform claimbingAnimationStartPoint;

    public override void Enter()
    {
        PetSwimAroundState state = new PetSwimAroundState(claimbingAnimationStartPoint.position,
                                                          true,
                                                          claimbingAnimationStartPoint.forward,
                                                          PetEndMovingRotateType.BeforeEndByDistance, false);
        state.NavSpeed = 1.2f;
        state.OnCompleted += OnSwimmingComplete;
        BathRoomMain.Instance().pet.stateMachine.StartState(state);
    }

    public override void Exit()
    {
    }
    public override void AbnormalExit()
    {
        if (abnormalExitEvent != null)
        {
            abnormalExitEvent();
        }
    }
    void Start()
    {
        type = BathRoomMiniGameType.DivingBoardGame;
    }

    private void OnSwimmingComplete()
    {
        // Puts the pet exactly on the climbing start point and turns it to the point's facing,
        // however close the swim state stopped.
        BathRoomMain.Instance().pet.transform.position = claimbingAnimationStartPoint.position;
        BathRoomMain.Instance().pet.transform.forward = claimbingAnimationStartPoint.forward;
        BathRoomMain.Instance().pet.stateMachine.StartState(new PetMoveToDivingBoardState());
    }
}
