/*
 * Runs the pet's idle behavior in the play room: idle animation, thinking bubble, free head and
 * running moods. After 5 seconds without a random animation, OnUpdate picks one from the first
 * MoodRandomAnimations entry whose mood is active, plays it with a matching sound and locks the
 * head. OnRandomAnimationEnd returns the pet to idle and restarts the countdown. A touch plays a
 * tap animation without changing the countdown flag. Exit hides the bubble, relocks the head and
 * stops the random animation's sound.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;

public class PetPlayRoomIdleState : PetBaseState
{
    // Time that it waits to play the random animation, after the state begins.
    private const float timeToAnimation = 5f;
    private const float intervalToLookAtFinger = .5f;

    // instance vars
    private MoodRandomAnimations[] randomAnimations;
    /// <summary>
    /// True from the start of a random animation until OnRandomAnimationEnd or completion. It
    /// pauses the countdown and keeps OnTapAnimationFinish from crossfading to Idle.
    /// </summary>
    public bool isAnimationPlaying;
    private float currentTimeToAnimation = timeToAnimation;
    private float accTimeToLookAtFinger;	// accmulated time to look at finger
    private bool toDisableLock = true;
    private bool inTapAnimation;
    /// <summary>
    /// Name of the last random animation; lowercased, it is also the sound key that OnExit stops.
    /// </summary>
    private string animationName = string.Empty;

    // ctor
    public PetPlayRoomIdleState()
        : base()
    {
        this.stateName = StateEnum.IdleState;
        OnStarted += OnStart;
        OnCompleted += OnComplete;
        OnExited += OnExit;
        this.isAnimationPlaying = false;
    }

    public event PetBaseState.PetStateEventHandler OnStartToPlayRandomAnimation;
    public event PetBaseState.PetStateEventHandler OnRandomAnimationCompleted;

    // instance methods
    public void SetRandomAnimations(MoodRandomAnimations[] randomAnimations)
    {
        // Must be set before the countdown first expires, because the lookup iterates this array.
        this.randomAnimations = randomAnimations;
    }

    void OnStart()
    {
        pet.DisableNavMeshAgent();
        pet.MoodManager.StartAllMoods();

        pet.animationManager.CrossFadeAnimation(PetAnimationNames.idle, 0.3f);

        pet.ThinkingController.ShowThinkingBubble();

        EnableHeadLock(false);
    }

    private void EnableHeadLock(bool toLock)
    {
        pet.HeadController.SetLockEyes(toLock);
        pet.HeadController.SetLockHead(toLock);
    }

    void OnComplete()
    {
        this.isAnimationPlaying = false;
        this.pet.MoodManager.StartAllMoods();
    }

    void OnExit()
    {
        pet.ThinkingController.HideThinkingBubble();

        EnableHeadLock(true);

        pet.SoundManager.Stop(animationName.ToLower());
    }

    public override void OnUpdate()
    {
        CountDownTimeToAnimation();
    }

    private void CountDownTimeToAnimation()
    {
        if (!this.isAnimationPlaying)
        {
            this.currentTimeToAnimation -= Time.deltaTime;
            // If no mood matches, the timer stays at or below zero, so the bubble is hidden and
            // the lookup retried on every later frame.
            if (this.currentTimeToAnimation <= 0)
            {
                pet.ThinkingController.HideThinkingBubble();
                this.PlayRandomAnimation();
            }
        }
    }

    public void OnRandomAnimationEnd()
    {

        this.pet.animationManager.CrossFadeAnimation(PetAnimationNames.idle, 0.3f);
        // Restores the full 5 seconds, so the next random animation comes 5 s after this one ends.
        this.currentTimeToAnimation = timeToAnimation;
        this.isAnimationPlaying = false;
        if (OnRandomAnimationCompleted != null)
        {
            OnRandomAnimationCompleted();
        }
    }
    public void OnRefuseAnimationEnd()
    {
        this.pet.animationManager.SetLayerWeight(PetAnimationNames.facialLayer, 0);
    }

    private void PlayRandomAnimation()
    {
        string animationProspect = GetAvailableRandomAnimation();
        if (animationProspect != null)
        {
            this.isAnimationPlaying = true;
            if (OnStartToPlayRandomAnimation != null)
            {
                OnStartToPlayRandomAnimation();
            }

            animationName = animationProspect;
            this.pet.animationManager.CrossFadeAnimation(animationName, 0.3f, 0.1f, -1);
            this.pet.SoundManager.Play(animationName.ToLower(), 1f, false);

            EnableHeadLock(true);
        }
    }

    private string GetAvailableRandomAnimation()
    {
        string animation = null;
        // Array order is the priority: the first entry whose mood is active wins, even if later
        // entries match too.
        foreach (MoodRandomAnimations randomAnimation in this.randomAnimations)
        {
            bool isAnimationAvailable = IsAnimationAvailable(randomAnimation);
            if (isAnimationAvailable)
            {
                animation = randomAnimation.animationRandomList.GetAny();
                break;
            }
        }
        return animation;
    }

    private bool IsAnimationAvailable(MoodRandomAnimations animation)
    {
        bool isAvailable = this.pet.MoodManager.IsInState(animation.name);
        return isAvailable;
    }

    public void PlayRoomPetOnTouch()
    {
        if (!this.inTapAnimation)
        {
            this.inTapAnimation = true;
            // The integer Random.Range excludes the max, so this yields Tap1 or Tap2. The local
            // hides the field, so a tap does not change the sound OnExit stops.
            string animationName = "Tap" + UnityEngine.Random.Range(1, 3);
            pet.animationManager.CrossFadeAnimation(animationName, 0.3f);
        }
    }

    public void OnTapAnimationFinish()
    {
        // Crossfades back to Idle only when no random animation is running.
        this.inTapAnimation = false;
        if (!isAnimationPlaying)
        {
            pet.animationManager.CrossFadeAnimation("Idle", 0.3f);
        }
    }
}
