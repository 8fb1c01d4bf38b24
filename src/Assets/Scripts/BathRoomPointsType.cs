/// <summary>
/// Three values, numbered 0 to 2 in this order.
/// </summary>
public enum BathRoomPointsType
{
    RandomPositionOnNavMesh,
    FrogLandsPoint,
    FrogClaimbToPoint
}
