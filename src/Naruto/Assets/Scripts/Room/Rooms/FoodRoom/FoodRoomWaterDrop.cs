/*
 * Starts and stops the first particle system on this object or its children, looked up in Start.
 */
using UnityEngine;

public class FoodRoomWaterDrop : MonoBehaviour {
    ParticleSystem particle;
    
    // Use this for initialization
    void Start () {
        particle = GetComponentInChildren<ParticleSystem>();
    }
	
	public void StartWater() {
        particle.Play();
    }
    
    public void EndWater() {
        particle.Stop();
    }
}
