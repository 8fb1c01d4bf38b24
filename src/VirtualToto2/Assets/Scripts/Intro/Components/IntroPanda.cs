/*
 * Plays the panda's Idle clip. It can also, after a 0.5-second delay, cross-fade to RubEgg and
 * then repeat that cross-fade every 5 to 8 seconds.
 */
using UnityEngine;
using System;

public class IntroPanda : MonoBehaviour
{
    public delegate void IntroPandaHandler();
    public event IntroPandaHandler OnPandaAnimated;

    [SerializeField]
    private Animator pandaAnimator;

    void Start()
    {

    }

    public void StartIdleAnimation()
    {
        pandaAnimator.Play("Idle");
    }

    public void StartRubEggAnimation()
    {
        // Cancelling first means repeated calls restart the 0.5-second delay instead of queuing
        // several loops.
        CancelInvoke("DoRubEggAnimation");
        Invoke("DoRubEggAnimation", 0.5f);
    }

    private void DoRubEggAnimation()
    {
        CancelInvoke("DoRubEggAnimation");

        // The 0.1 is a normalized transition length, a tenth of the clip, not seconds.
        pandaAnimator.CrossFade("RubEgg", 0.1f, 0);

        float duration = UnityEngine.Random.Range(5f, 8f);
        Invoke("DoRubEggAnimation", duration);
    }

    private void OnRubEggAnimationCompleted()
    {
        if (OnPandaAnimated != null)
        {
            OnPandaAnimated();
        }
    }
}
