/*
 * Idle state tagged MouseIdle whose start and exit handlers are empty, so entering it changes no
 * animation, mood or navigation.
 */
using UnityEngine;

public class PetPlayRoomMouseIdleState : PetBaseState
{
    public PetPlayRoomMouseIdleState()
    {
        stateName = StateEnum.MouseIdle;
        OnStarted += OnStart;
        OnExited += OnExit;
    }

    private void OnStart()
    {
    }

    private void OnExit()
    {
    }
}
