using UnityEngine;
using System.Collections.Generic;

// The food room floor: keeps the food that fell on it until it is eaten, then removes it.
public class FoodRoomGround : MonoBehaviour {
    public List<FoodItem> onGroundFood = new List<FoodItem>();

    void OnCollisionEnter(Collision collision) {
        FoodItem food = collision.gameObject.GetComponent<FoodItem>();
        if (food != null && !onGroundFood.Contains(food)) {
            onGroundFood.Add(food);
            food.OnFoodEaten += OnFoodEaten;
        }
    }

    private void OnFoodEaten(FoodItem food) {
        food.OnFoodEaten -= OnFoodEaten;
        onGroundFood.Remove(food);
        Destroy(food.gameObject);
    }
}
