/// <summary>
/// The three pet moods: happiness, hunger and hygiene.
/// </summary>
public enum Moods
{
	Happiness,
	Hunger,
	Hygiene
}
