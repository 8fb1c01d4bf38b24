using UnityEngine;

// A piece of food (Rigidbody + collider). It is eaten when the pet's head collider touches it;
// whoever holds it (the ground, the dock) takes it away then.
public class FoodItem : MonoBehaviour {
    public delegate void FoodItemEventHandler(FoodItem food);
    public event FoodItemEventHandler OnFoodEaten;

    void OnTriggerEnter(Collider other) {
        if (other.GetComponent<PetHeadCollider>() != null) {
            if (OnFoodEaten != null) {
                OnFoodEaten(this);
            }
        }
    }
}
