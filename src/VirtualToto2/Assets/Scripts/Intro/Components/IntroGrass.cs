/*
 * Starts the grass Idle animation on layer 0 at a random normalized time between 0 and 1, so that
 * copies of the grass do not sway in step.
 */
using UnityEngine;

public class IntroGrass : MonoBehaviour
{
    [SerializeField]
    private Animator grassAnimator;

    // Use this for initialization
    void Start()
    {
        StartAnimatingFromRandomPoint();
    }

    private void StartAnimatingFromRandomPoint()
    {
        float normalizedTime = Random.Range(0f, 1f);
        grassAnimator.Play("Idle", 0, normalizedTime);
    }
}
