/*
 * When a toy hits this object, starts a 0.18 bob on it and pushes it away from this object's
 * position with a force of 30.
 */
using UnityEngine;

public class BathRoomWaterFallLogic : MonoBehaviour
{

	void OnCollisionEnter(Collision col)
	{
		BathRoomToy toy = col.gameObject.GetComponent<BathRoomToy>();
		if(toy != null)
		{
			toy.gameObject.GetComponent<BathRoomWave>().RunIntoWater(0.18f);

			Vector3 forcedir = (toy.transform.position-transform.position).normalized;
			Vector3 force = forcedir * 30.0f;
			toy.AddForce(force);
		}
	}
}
