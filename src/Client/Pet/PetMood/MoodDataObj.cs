/*
 * Holds one mood's name and current value. ValidateRange changes the value only when it lies
 * outside the given range, and then clamps it to the nearest bound.
 */
using UnityEngine;

[System.Serializable]
public class MoodDataObj  {

	public Moods name;
    public float value;

	public MoodDataObj()
	{

	}
    public MoodDataObj(Moods name, float value)
    {
        this.name = name;
        this.value = value;
    }

    public void ValidateRange(NewMoodRange moodRange)
    {
        if (!moodRange.InRange(value))
        {
            value = Mathf.Clamp(value, moodRange.Min, moodRange.Max);
        }
    }
}
