/*
 * Scatters a few leaf particles from the child particle systems.
 */
using UnityEngine;

public class Leaf : MonoBehaviour {

    ParticleSystem[] leafParticles;

    // Use this for initialization
    void Start () {
        leafParticles = GetComponentsInChildren<ParticleSystem>();
    }
   
    public void Play()
    {
        // Integer Range excludes the top, so there are 0 to 2 emissions, each from a random
        // system, possibly the same one.
        int randomCount = Random.Range(0, 3);
        for (int i = 0; i < randomCount; ++i) {
            int randIndex = Random.Range(0,leafParticles.Length);
            leafParticles[randIndex].Emit(1);
        }
    }
}
