/*
 * Drives the Toto intro character. It freezes the Climb clip at its first frame, releases it on
 * StartClimbing, and after OnClimbed loops through randomly chosen Excited clips. A state field
 * gates the climbing steps: PrepareForClimbing acts only from NotActive, and StartClimbing acts
 * only from PreparedForClimbing. Initialize must run before OnClimbed, because it builds the
 * random list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IntroToto : MonoBehaviour
{
    public delegate void IntroPandaHandler();
    public event IntroPandaHandler OnTotoClimbed;

    [SerializeField]
    private SoundManager soundManager;

    private enum TotoState
    {
        NotActive,
        PreparedForClimbing,
        Climbing,
        Idle
    }
    /// <summary>
    /// Starts as NotActive, the enum's default value, which is the only state PrepareForClimbing
    /// accepts.
    /// </summary>
    private TotoState state;

    [SerializeField]
    private Animator totoAnimator;

    private enum RandomAnimation
    {
        Excited1,
        Excited2
    }
    private RandomList<RandomAnimation> randomAnimationList;
    [SerializeField]
    private IntroTotoMaterialController materialController;

    public void Initialize()
    {
        materialController.Initialize();
        randomAnimationList = CreateRandomAnimationList();
    }

    private void SetState(TotoState state)
    {
        this.state = state;
    }

    private bool AssertState(TotoState state)
    {
        bool isMatched = this.state == state;
        return isMatched;
    }

    private RandomList<RandomAnimation> CreateRandomAnimationList()
    {
        // Builds the pool from every RandomAnimation value, so adding an enum member adds a clip.
        // Each name must match an Animator state, because DoRandomAnimation cross-fades by
        // ToString().
        List<RandomAnimation> randomBank = new List<RandomAnimation>((RandomAnimation[])Enum.GetValues(typeof(RandomAnimation)));

        RandomList<RandomAnimation> randomList = new RandomList<RandomAnimation>(randomBank);

        return randomList;
    }

    public void PrepareForClimbing()
    {
        if (AssertState(TotoState.NotActive))
        {
            totoAnimator.speed = 0;
            totoAnimator.Play("Climb", 0, 0);
            SetState(TotoState.PreparedForClimbing);
        }
    }

    public void StartClimbing()
    {
        if (AssertState(TotoState.PreparedForClimbing))
        {
            totoAnimator.speed = 1;
        }
    }

    /// <summary>
    /// Starts the random loop before raising OnTotoClimbed, so listeners already see the character
    /// in Idle.
    /// </summary>
    private void OnClimbed()
    {
        DoRandomAnimation();

        if (OnTotoClimbed != null)
        {
            OnTotoClimbed();
        }
    }

    private void DoRandomAnimation()
    {
        // Clears any pending repeat, so only one pending DoRandomAnimation call exists even if
        // OnClimbed runs again.
        CancelInvoke("DoRandomAnimation");

        // Idle also blocks PrepareForClimbing from freezing Climb again.
        SetState(TotoState.Idle);

        RandomAnimation randomAnimation = randomAnimationList.GetAny();
        // For example, Excited2 cross-fades to the Animator state "Excited2"; 0.3 is a normalized
        // transition length, about a third of the clip.
        totoAnimator.CrossFade(randomAnimation.ToString(), 0.3f, 0);

        float duration = UnityEngine.Random.Range(5f, 8f);
        Invoke("DoRandomAnimation", duration);
    }

    private void StartKnockScreen()
    {
        soundManager.PlayOneShot("petknocksound", 1f);
    }

    private void OnKncokScreen()
    {
        soundManager.PlayOneShot("knockscreen", 0.4f);
    }

    private void PlayHelloSound()
    {
        soundManager.PlayOneShot("hello", 1f);
    }

    private void OnComeOut()
    {
        soundManager.PlayOneShot("comeout", 1f);
    }
}
