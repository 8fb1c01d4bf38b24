/*
 * Shows and sounds the water bottle pouring. OnDrink raises a flag and turns on bubbles, the water
 * drop particles, the pouring animation and the waterout sound, and StopWater turns all of them
 * back off. IsWaterComingOut exposes the flag so the drink activity can stop water that is still
 * flowing.
 */
using UnityEngine;

public class FoodRoomWaterBottle : MonoBehaviour {
    [SerializeField]
    ParticleSystem bubbleParticle;
    [SerializeField]
    FoodRoomWaterDrop water;
    [SerializeField]
    Animation waterAnimation;

    bool isWatering;

	// Use this for initialization
	void Start () {
        waterAnimation.CrossFade("foodroomwateridle");
    }
    
    // Update is called once per frame
    void Update () {
	}

    public void OnDrink() {
        isWatering = true;
        ToggleBubble(true);
        water.StartWater();
        waterAnimation.CrossFade("foodroomwater");
        RoomActivityController.GetController().GetSoundManager().Play("waterout", 1f, true, 0f);
    }
    
    public void OnDrinkEnd() {
        StopWater();
    }

    public void StopWater() {
        isWatering = false;
        ToggleBubble(false);
        water.EndWater();
        waterAnimation.CrossFade("foodroomwateridle");
        RoomActivityController.GetController().GetSoundManager().Stop("waterout", 0f);
    }
    
    public bool IsWaterComingOut() {
        return isWatering;
    }

    void ToggleBubble(bool enable) {
        if (enable) {
            bubbleParticle.Play();
        }
        else {
            bubbleParticle.Stop();
        }
    }


}
