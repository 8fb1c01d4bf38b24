using UnityEngine;

// A sprinkle shaken out of a FoodRoomSprinkleBottle (Rigidbody + collider).
// FoodRoomIceCreamCollisionDetector catches it on the ice cream and removes its collider;
// a sprinkle that missed the ice cream is removed after lifeTime.
public class FoodRoomSprinkle : MonoBehaviour
{
	[SerializeField]
	private float lifeTime = 3f;

	void Start()
	{
		Invoke("RemoveIfMissed", lifeTime);
	}

	private void RemoveIfMissed()
	{
		if (collider != null)
		{
			Destroy(gameObject);
		}
	}
}
