/// <summary>
/// Unknown is 0, so an unset field holds Unknown.
/// </summary>
public enum BathRoomToyStatus
{
	Unknown,
	IsDragged,
	IsInWater
}
