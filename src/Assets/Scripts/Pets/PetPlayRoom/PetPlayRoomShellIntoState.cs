/*
 * Plays the shell-into animation with moods stopped. PlayInShellSound plays the "outofshell" clip,
 * and OnShellIntoComplete completes the state.
 */
using UnityEngine;

public class PetPlayRoomShellIntoState : PetBaseState
{
    public PetPlayRoomShellIntoState()
    {
        OnStarted += OnStart;
    }

    private void OnStart()
    {
        pet.MoodManager.StopAllMoods();
        pet.animationManager.CrossFadeAnimation("ShellInto", 0.1f);
    }

    public void PlayInShellSound()
    {
        pet.SoundManager.PlayOneShot("outofshell", 1f);
    }

    public void OnShellIntoComplete()
    {
        OnStateComplete();
    }
}
