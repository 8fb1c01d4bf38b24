/*
 * Plays the shell-out-of animation with moods stopped. PlayOutShellSound plays the "outofshell"
 * clip, and OnShellOutOfComplete completes the state.
 */
using UnityEngine;

public class PetPlayRoomShellOutOfState : PetBaseState
{
    public PetPlayRoomShellOutOfState()
    {
        OnStarted += OnStart;
    }

    private void OnStart()
    {
        pet.MoodManager.StopAllMoods();
        pet.animationManager.CrossFadeAnimation("ShellOutOf", 0.1f);
    }

    public void PlayOutShellSound()
    {
        pet.SoundManager.PlayOneShot("outofshell", 1f);
    }

    public void OnShellOutOfComplete()
    {
        OnStateComplete();
    }
}
