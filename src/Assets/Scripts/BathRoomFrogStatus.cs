/// <summary>
/// Seven values, IdleInTree first as 0, in this order.
/// </summary>
public enum BathRoomFrogStatus
{
    IdleInTree,
    JumpToWater,
    Swim,
    ClaimbToStone,
    IdleOnStone,
    JumpOffStone,
    RunAway
}
