/*
 * Plays the child particle system while this object is touched and stops it when a touch is
 * released anywhere.
 */
using UnityEngine;

public class Shower : MonoBehaviour
{
    UnityInputDetectorBehaviour input;

    // Use this for initialization
    void Start()
    {
        input = GetComponent<UnityInputDetectorBehaviour>();
        input.OnTouch += OnTouch;
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere += OnTouchReleaseAnywhere;
    }

    void OnDestroy()
    {
        // The static event would otherwise keep calling into this destroyed object.
        UnityInputDetectorBehaviour.OnTouchReleaseAnywhere -= OnTouchReleaseAnywhere;
    }

    void OnTouch(UnityInputDetectorTouch touch)
    {
        GetComponentInChildren<ParticleSystem>().Play();
    }

    void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
    {
        GetComponentInChildren<ParticleSystem>().Stop();
    }
}
