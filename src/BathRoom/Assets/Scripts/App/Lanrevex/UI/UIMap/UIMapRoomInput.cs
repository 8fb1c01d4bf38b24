/*
 * Map input that also carries the room it stands for, set in the inspector.
 */
using UnityEngine;

public class UIMapRoomInput : UIMapInput {

	#region Inspector

	[SerializeField]
	private RoomType roomType = RoomType.None;

	#endregion


	#region Getters

	public RoomType GetRoomType()
	{
		return roomType;
	}

	#endregion
}
