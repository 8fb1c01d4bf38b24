/// <summary>
/// Kinds of tickle area: none, normal, or a weak point.
/// </summary>
public enum TickleAreaType
{
	TickleNone,
	TickleNormal,
	WeakPoint
}
