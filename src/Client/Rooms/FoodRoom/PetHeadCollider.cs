using UnityEngine;

// The collider on the pet's head that food items meet (OnTrigger on their side).
public class PetHeadCollider : MonoBehaviour
{
	public void ToggleCollider(bool isEnabled)
	{
		collider.enabled = isEnabled;
	}
}
