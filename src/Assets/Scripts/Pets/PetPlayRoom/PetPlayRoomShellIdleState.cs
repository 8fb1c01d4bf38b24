/*
 * Stops moods and holds the pet in the ShellIdle animation, with no completion of its own.
 */
using UnityEngine;

public class PetPlayRoomShellIdleState : PetBaseState
{
    public PetPlayRoomShellIdleState()
    {
        OnStarted += OnStart;
    }

    private void OnStart()
    {
        pet.MoodManager.StopAllMoods();
        pet.animationManager.CrossFadeAnimation("ShellIdle", 0.1f);
    }
}
