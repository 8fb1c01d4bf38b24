/// <summary>
/// Three values, Left, Middle and Right, numbered 0 to 2.
/// </summary>
public enum PlayRoomMemoryCupPlaceType
{
    Left,
    Middle,
    Right
}
