/*
 * Tags a pet-mounted collider and names the attach point it goes on.
 */
using UnityEngine;

public class PlayRoomBubbleBlowerPetCollider : MonoBehaviour
{
	[SerializeField]
	PetAttachPointType colliderAttachPointType = PetAttachPointType.Body;

	public PetAttachPointType GetColliderAttachPointType()
	{
		return colliderAttachPointType;
	}
}
