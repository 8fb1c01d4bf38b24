/*
 * Stores an inclusive float range whose property setters can only widen it. Setting Min keeps the
 * smaller of the old and new values, and setting Max keeps the larger.
 */
using UnityEngine;

[System.Serializable]
public class NewMoodRange  {

	public float _min;
	public float _max;

    public NewMoodRange() { }

    public float Min
	{
		get { return _min; }
		set {
            if (value < _min)
            {
                _min = value;
            }
		}
	}
	public float Max
	{
		get { return _max; }
		set { 
			if (value > _max)
			{
				_max = value;
			}
		}
	}

    public bool InRange(float value)
    {
        // Both bounds count as inside, so a value equal to _min or _max passes.
        return value >= _min && value <= _max;
    }
}
