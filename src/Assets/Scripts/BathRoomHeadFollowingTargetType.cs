/// <summary>
/// None is 0, so an unset field holds None.
/// </summary>
public enum BathRoomHeadFollowingTargetType
{
    None,
    Toy,
    Frog
}
