/*
 * Eating state. It disables the nav agent, stops moods and plays chewing animation and sound. It
 * relies on OnChewing, OnSwallowStart and OnSwallowEnd being called during the animation to play
 * crunches, play the swallow sound and complete. Moods restart on both exit and completion.
 */
using UnityEngine;

public class PetEatFoodState : PetBaseState
{
    private PetCrunches foodCrunches;

    public PetEatFoodState()
    {
        stateName = StateEnum.EatFoodState;
        OnStarted += OnStart;
        OnExited += OnExit;
        OnCompleted += OnComplete;
    }

    private void OnStart()
    {
        pet.DisableNavMeshAgent();
        pet.MoodManager.StopAllMoods();
        pet.animationManager.CrossFadeAnimation(PetAnimationNames.chewing, 0.3f);
        pet.SoundManager.PlayOneShot("chewing", 1f);
        // The PetCrunches child is looked up on every start, and OnChewing depends on it being
        // found.
        foodCrunches = pet.GetComponentInChildren<PetCrunches>();
    }

    private void OnExit()
    {
        pet.MoodManager.StartAllMoods();
    }

    private void OnComplete()
    {
        pet.MoodManager.StartAllMoods();
    }

    public void OnChewing()
    {
        foodCrunches.PlayCrunches();
    }

    public void OnSwallowStart()
    {
        pet.SoundManager.PlayOneShot("swallowfood", 1f);
    }

    public void OnSwallowEnd()
    {
        OnStateComplete();
    }
}
