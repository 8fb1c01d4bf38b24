/// <summary>
/// A pet's mood state: healthy, sick, or one of four happiness states.
/// </summary>
public enum MoodStateType
{
	Healthy,
	Sick,
	Happiness_Energetic,
	Happiness_Normal,
	Happiness_Tired,
	Happiness_Sick
}
