/// <summary>
/// Six values, BathControl as 0, in this order.
/// </summary>
public enum BathRoomMiniGameType {
	BathControl,
	DivingBoardGame,
	SlideInGame,
	WahingGame,
	PlayingToysGame,
	PlayingWithFrog
}
