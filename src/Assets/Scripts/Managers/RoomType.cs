/// <summary>
/// None is 0 and is the map bubble's room until the first wish.
/// </summary>
public enum RoomType
{
	None,
	Mainroom,
	Bathroom,
	Foodroom,
	Playroom
}
