/*
 * Plays all child particle systems after a delay through a coroutine. A new Play or a Stop first
 * cancels any pending start, so only the delay of the latest call counts.
 */
using System.Collections;
using UnityEngine;

// A particle effect: plays every ParticleSystem under it, after a delay, optionally at a position.
public class EffectPlayer : MonoBehaviour
{
    [SerializeField]
    private BathRoomEffectsType type;

    public BathRoomEffectsType Type
    {
        get { return type; }
    }

    public void Play(float delay)
    {
        StopAllCoroutines();
        StartCoroutine(PlayAfter(delay));
    }

    public void Play(Vector3 position, float delay)
    {
        // The object moves before the delay, so the effect starts at the new spot.
        transform.position = position;
        Play(delay);
    }

    public void Stop()
    {
        StopAllCoroutines();
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
        {
            particles.Stop();
        }
    }

    private IEnumerator PlayAfter(float delay)
    {
        // A delay of zero or less plays in the same frame as the call.
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
        {
            particles.Play();
        }
    }
}
