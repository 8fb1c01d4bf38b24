using UnityEngine;

// The touch point (detector + collider) of a sandwich or an ingredient: passes its trigger hits on.
public class FoodRoomSandwichTouchPoint : MonoBehaviour
{
	public delegate void TouchPointTriggerHandler(Collider other);
	public event TouchPointTriggerHandler OnTriggerEntered;

	void OnTriggerEnter(Collider other)
	{
		if (OnTriggerEntered != null)
		{
			OnTriggerEntered(other);
		}
	}
}
