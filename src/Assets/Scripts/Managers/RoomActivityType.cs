/// <summary>
/// Every value is a possible wish, and the bubble icons are named after these values.
/// </summary>
public enum RoomActivityType
{
	Shampoo,
	Food,
	Icecream,
	Sandwich,
	Bed,
	Medicine,
	Radio,
	Feather,
	Ball,
	BubbleBlower,
	Swing,
	MemoryCups,
	Mouse,
	Rope
}
