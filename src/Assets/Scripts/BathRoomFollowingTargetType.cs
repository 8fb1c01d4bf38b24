/*
 * Tags a GameObject with a BathRoomHeadFollowingTargetType set in the inspector.
 */
using UnityEngine;

public class BathRoomFollowingTargetType : MonoBehaviour {
	public BathRoomHeadFollowingTargetType type;
}
