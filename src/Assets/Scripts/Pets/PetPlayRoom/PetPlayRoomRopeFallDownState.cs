/*
 * Plays one of the two rope fall-down animations, picked at random, with a matching sound, and
 * completes when OnFallDownComplete is called. The list of choices is built by the first instance
 * and shared by all instances through a static field.
 */
using System;
using UnityEngine;

public class PetPlayRoomRopeFallDownState : PetBaseState
{
    private enum FallDownAnimationName
    {
        RopeFallDown1,
        RopeFallDown2
    }

    private static RandomList<FallDownAnimationName> fallDownAnimationNames;

    public PetPlayRoomRopeFallDownState()
    {
        if (fallDownAnimationNames == null)
        {
            fallDownAnimationNames = GetFallDownAnimationNames();
        }
        OnStarted += OnStart;
    }

    private RandomList<FallDownAnimationName> GetFallDownAnimationNames()
    {
        // Enum.GetValues returns an array of the enum's own type, so the cast yields both values.
        var nameArray = Enum.GetValues(typeof(FallDownAnimationName)) as FallDownAnimationName[];
        var nameList = new System.Collections.Generic.List<FallDownAnimationName>(nameArray);
        var randomList = new RandomList<FallDownAnimationName>(nameList);
        return randomList;
    }

    private void OnStart()
    {
        pet.MoodManager.StopAllMoods();

        var clipName = fallDownAnimationNames.GetAny();
        // The enum name doubles as the clip name and, lower-cased, as the sound name:
        // RopeFallDown1 plays clip "RopeFallDown1" and sound "ropefalldown1".
        pet.animationManager.CrossFadeAnimation(clipName.ToString(), 0.1f);
        pet.SoundManager.PlayOneShot(clipName.ToString().ToLower(), 1f);
    }

    public void OnFallDownComplete()
    {
        OnStateComplete();
    }
}
