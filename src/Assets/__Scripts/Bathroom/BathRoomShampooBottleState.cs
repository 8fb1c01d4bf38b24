/// <summary>
/// InDock is 0, so an unset field holds InDock.
/// </summary>
public enum BathRoomShampooBottleState
{
	InDock,
	Ready
}
