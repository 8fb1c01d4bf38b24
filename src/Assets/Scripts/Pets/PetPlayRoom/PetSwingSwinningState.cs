/*
 * While the pet swings, this state listens to the swing's high-speed event from start until exit
 * and switches to the screaming animation and sound when it fires. OnSwingHappyStart plays the
 * happy sound only when sound is enabled and the scream is not playing.
 */
using UnityEngine;

public class PetSwingSwinningState : PetBaseState
{
    private PlayRoomSwing swing;

    public PetSwingSwinningState(PlayRoomSwing swing)
    {
        this.swing = swing;
        OnStarted += AddEvents;
        OnExited += RemoveEvents;
    }

    private void AddEvents()
    {
        swing.OnSwingHighSpeedAchieved += OnSwingHighSpeedAchieved;
    }

    private void RemoveEvents()
    {
        swing.OnSwingHighSpeedAchieved -= OnSwingHighSpeedAchieved;
    }

    private bool enableSound = false;

    public void EnableSound()
    {
        enableSound = true;
    }

    public void OnSwingHighSpeedAchieved(PlayRoomSwing swing)
    {
        pet.animationManager.CrossFadeAnimation("SwingScreaming", 0.1f);
        // The happy sound is stopped before the scream starts, so the scream replaces it.
        pet.SoundManager.Stop("swinghappy", 0f);
        pet.SoundManager.Play("swingscream", 1f, false, 0f);
    }

    public void OnSwingHappyStart()
    {
        if (enableSound && !pet.SoundManager.IsPlaying("swingscream"))
        {
            pet.SoundManager.Play("swinghappy", 1f, false, 0f);
        }
    }

    public void DisableSound()
    {
        enableSound = false;
    }
}
