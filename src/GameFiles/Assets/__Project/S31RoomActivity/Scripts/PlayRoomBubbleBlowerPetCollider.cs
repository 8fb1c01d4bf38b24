using UnityEngine;

public class PlayRoomBubbleBlowerPetCollider : MonoBehaviour
{
	[SerializeField]
	PetAttachPointType colliderAttachPointType = PetAttachPointType.Body;

	public PetAttachPointType GetCclliderAttachPointType()
	{
		return colliderAttachPointType;
	}
}
