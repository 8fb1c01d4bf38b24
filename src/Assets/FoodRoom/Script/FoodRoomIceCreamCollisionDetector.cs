using UnityEngine;

public class FoodRoomIceCreamCollisionDetector : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnCollisionEnter(Collision other)
	{
		FoodRoomSprinkle sprinkle = other.gameObject.GetComponent<FoodRoomSprinkle>();
		if(sprinkle != null)
		{
			// Freezes the landed sprinkle and moves it under this detector's parent so it follows
			// it. Its collider is removed so it lands only once.
			sprinkle.rigidbody.isKinematic = true;
			sprinkle.transform.parent = transform.parent;
			Destroy(sprinkle.collider);
		}
	}
}
