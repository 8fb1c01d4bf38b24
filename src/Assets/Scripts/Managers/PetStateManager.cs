/*
 * Keeps the pet's mood values and health state in memory and mirrors them into SavingManager's
 * string fields. The constructor reads those fields once, parsing the mood text into a Moods-keyed
 * lookup and the health text into a MoodStateType. The store methods update memory and the saving
 * fields together, but nothing reaches PlayerPrefs until Commit calls Save. GetManager creates the
 * instance lazily, and Reset drops it so the next GetManager reloads from SavingManager's current
 * fields.
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.Globalization;

public class PetStateManager
{
	#region PetStateManager
	
	private Dictionary<Moods, MoodDataObj> moodDataLookup;	
	
	MoodStateType healthStateType;
	
	SavingManager savingManager;
	
	public PetStateManager ()
	{		
		savingManager = SavingManager.GetManager ();
		// SavingManager must be fetched first, because both loaders read its fields.
		moodDataLookup = LoadMoodDataLookup ();
		healthStateType = LoadHealthStateType ();
	}
	
	#endregion
	
	#region static
	
	static PetStateManager manager = null;

	public static PetStateManager GetManager ()
	{
		if (manager == null) {
			manager = new PetStateManager();
		}
		return manager;
	}

	public static void Reset()
	{
		manager = null;
	}

	#endregion
	
	#region loading
	
	private Dictionary<Moods, MoodDataObj> LoadMoodDataLookup ()
	{
		Dictionary<Moods, MoodDataObj> moodDataLookup = new Dictionary<Moods, MoodDataObj> ();
		string moodDataLookupString = savingManager.petMoodState;
		// With no saved text the pet starts with an empty lookup, so GetMoodData returns false for
		// every mood.
		if (moodDataLookupString != string.Empty) {
			moodDataLookup = ParseMoodDataLookupFromString(moodDataLookupString);
		}
		return moodDataLookup;
	}
	
	private MoodStateType LoadHealthStateType ()
	{
		MoodStateType healthState = MoodStateType.Healthy;
		string healthStateString = savingManager.petHealthState;
		if (healthStateString != string.Empty) {
			// Enum.Parse throws on text that names no MoodStateType; a parsed value other than
			// Healthy or Sick is ignored and the pet stays Healthy.
			MoodStateType newHealthState = (MoodStateType) Enum.Parse (typeof(MoodStateType), healthStateString);
			if((newHealthState == MoodStateType.Healthy ||	newHealthState == MoodStateType.Sick) && healthState != newHealthState)
			{
				healthState = newHealthState;
			}
		}
		return healthState;
	}
	
	#endregion
	
	#region storing
	
	public void StoreMoodDataLookup (Dictionary<Moods, MoodDataObj> moodDataLookup)
	{
		// The caller's dictionary is kept by reference, so later edits to it change what
		// GetMoodData returns without updating the saved text until the next store.
		this.moodDataLookup = moodDataLookup;
		this.savingManager.petMoodState = ParseMoodDataLookupToString(this.moodDataLookup);
	}
	
	public void StoreHealthState (MoodStateType healthStateType)
	{
		this.healthStateType = healthStateType;
		this.savingManager.petHealthState = this.healthStateType.ToString();
	}
	
	public void Commit()
	{
		this.savingManager.Save();
	}
	
	#endregion

	#region State management

	public bool GetMoodData (Moods moodName, out MoodDataObj moodData)
	{
		moodData = null;
		// TryGetValue sets moodData to null when the mood is missing.
		bool isMoodLoaded = moodDataLookup.TryGetValue (moodName, out moodData);
		return isMoodLoaded;
	}
	
	public MoodStateType GetHealthState ()
	{
		return this.healthStateType;
	}

	#endregion
	
	#region Helper
	
	/// <summary>
	/// Each entry becomes the mood name, '|', the value, then ','; a value of 2.5 gives its name
	/// followed by "|2.5,", so the text always ends with a trailing comma.
	/// </summary>
	private string ParseMoodDataLookupToString(Dictionary<Moods, MoodDataObj> moodDataLookup)
	{
		string moodDataLookupString = string.Empty;
		char moodDataSeparator = '|';
		char moodDataObjSeparator = ',';
		StringBuilder sb = new StringBuilder ();
		foreach (KeyValuePair<Moods,MoodDataObj> keyValue in moodDataLookup) {
			MoodDataObj moodData = keyValue.Value;
			// InvariantCulture keeps '.' as the decimal mark, so a value like 1.5 never becomes
			// "1,5" and gets split on the entry separator.
			string moodString = moodData.name.ToString () + moodDataSeparator + moodData.value.ToString(CultureInfo.InvariantCulture);
			sb.Append (moodString);
			sb.Append (moodDataObjSeparator);
		}
		moodDataLookupString = sb.ToString();
		return moodDataLookupString;
	}
	
	private Dictionary<Moods, MoodDataObj> ParseMoodDataLookupFromString(string moodDataLookupString)
	{
		Dictionary<Moods, MoodDataObj> moodDataLookup = new Dictionary<Moods, MoodDataObj>();
		char[] moodDataObjSeparator = new char[]{','};
		string moodDataString;		
		// RemoveEmptyEntries drops the empty piece left after the trailing comma.
		string[] moodDataList =	moodDataLookupString.Split(moodDataObjSeparator, StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < moodDataList.Length; i++)
		{
			moodDataString = moodDataList[i];
			MoodDataObj moodData = ParseMoodDataFromString(moodDataString);
			if(moodData != null)
			{
				// Add throws if the text holds the same mood twice.
				moodDataLookup.Add(moodData.name, moodData);
			}
		}
		return moodDataLookup;
	}
	
	private MoodDataObj ParseMoodDataFromString(string moodDataString)
	{
		MoodDataObj moodData = null;
		char[] moodAndValueSeparator = new char[]{'|'};
		string[] moodAndValueString = moodDataString.Split(moodAndValueSeparator, StringSplitOptions.RemoveEmptyEntries);
		// A piece that does not split into exactly two parts yields null and is skipped; a bad
		// mood name or number throws instead.
		if(moodAndValueString.Length == 2)
		{
			Moods mood = (Moods) Enum.Parse(typeof(Moods), moodAndValueString[0]);
			float value = float.Parse(moodAndValueString[1], CultureInfo.InvariantCulture);
			moodData = new MoodDataObj(mood, value);
		}
		return moodData;
	}
	
	#endregion
}
