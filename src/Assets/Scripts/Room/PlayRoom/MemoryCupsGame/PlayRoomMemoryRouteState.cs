/// <summary>
/// Two values; Idle is 0, so an unset field holds Idle.
/// </summary>
public enum PlayRoomMemoryRouteState {
  Idle,
  Executing
}
