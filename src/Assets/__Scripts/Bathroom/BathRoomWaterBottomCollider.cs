/*
 * Logs the name of each collider that hits this object; Start and Update are empty.
 */
using UnityEngine;

public class BathRoomWaterBottomCollider : MonoBehaviour
{
	void Start ()
	{
		
	}

	void Update ()
	{
	
	}

	void OnCollisionEnter(Collision col)
	{
		Debug.Log("OnCollisionEnter: " + col.collider.name);
	}
}
