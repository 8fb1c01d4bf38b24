/// <summary>
/// MaxState comes last as 3, after Hot.
/// </summary>
public enum BathRoomWaterState
{
	Normal,
	Warm,
	Hot,
	MaxState
}
