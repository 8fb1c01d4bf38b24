/*
 * Forwards physics collisions on its own object to subscribers, which the bubble uses to burst on
 * contact.
 */
using UnityEngine;

public class PlayRoomBubbleCollider : MonoBehaviour
{
	public delegate void PlayRoomBubbleColliderHandler(Collision c);
	public event PlayRoomBubbleColliderHandler OnBubbleColliderEnter;

	void OnCollisionEnter(Collision c)
	{
		if (OnBubbleColliderEnter != null)
		{
			OnBubbleColliderEnter(c);
		}
	}
}
