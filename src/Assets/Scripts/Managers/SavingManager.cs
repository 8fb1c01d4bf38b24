/*
 * Holds game settings and pet state in public fields, filled from PlayerPrefs when GetManager
 * first creates the single instance. Callers change the fields and then call Save to write all of
 * them; ResetGameState writes only the pet fields and the first-run flag. Booleans are stored as 1
 * or 0.
 */
using UnityEngine;

public class SavingManager 
{
	private SavingManager ()
	{
	}
	
	static SavingManager manager;
	
	public bool soundEnabled = true;
	public bool musicEnabled = true;
	public bool promotionEnabled = true;
	public string petHealthState = string.Empty;
	public string petMoodState = string.Empty;
	public bool isFirstRun = true;
	
	public static SavingManager GetManager ()
	{
		if (manager == null) {
			manager = new SavingManager();
			manager.Load();
		}
		return manager;
	}
	
	private void Load ()
	{
		try {
			// Missing int keys default to 1, so a fresh install starts with sound, music and
			// promotion on and isFirstRun true.
			this.soundEnabled = PlayerPrefs.GetInt ("soundenabled", 1) == 1;
			this.musicEnabled = PlayerPrefs.GetInt ("musicenabled", 1) == 1;
			this.promotionEnabled = PlayerPrefs.GetInt("promotionenabled", 1) == 1;
			this.petHealthState = PlayerPrefs.GetString("pethealthstate", string.Empty);
			this.petMoodState = PlayerPrefs.GetString("petmoodstate", string.Empty);
			this.isFirstRun = PlayerPrefs.GetInt ("isfirstrun", 1) == 1;
		} catch (System.Exception ex) {
			Debug.Log ("Exception while loading game data: " + ex.Message);
			//If there's some error while loading the saved data, delete all keys and try loading again.
			PlayerPrefs.DeleteAll ();
			// After DeleteAll every read falls back to its default, so the retry yields fresh
			// settings.
			Load();
		}
	}
	
	public void Save ()
	{
		try {
			PlayerPrefs.SetInt ("soundenabled", this.soundEnabled ? 1 : 0);
			PlayerPrefs.SetInt ("musicenabled", this.musicEnabled ? 1 : 0);
			PlayerPrefs.SetInt ("promotionenabled", this.promotionEnabled ? 1 : 0);
			PlayerPrefs.SetString("pethealthstate", this.petHealthState);
			PlayerPrefs.SetString("petmoodstate", this.petMoodState);
			PlayerPrefs.SetInt ("isfirstrun", this.isFirstRun ? 1 : 0);
			// PlayerPrefs.Save writes the values set above to storage immediately.
			PlayerPrefs.Save ();
		} catch (System.Exception ex) {
			Debug.Log ("Exception while saving game data: " + ex.Message);
			//If there's some error while saving the game, delete all saved keys!
			PlayerPrefs.DeleteAll ();
		}
	}
	
	/// <summary>
	/// Sound, music and promotion settings are left untouched, so a reset keeps the player's audio
	/// preferences.
	/// </summary>
	public void ResetGameState ()
	{
		try {
			this.petHealthState = string.Empty;
			this.petMoodState = string.Empty;
			this.isFirstRun = true;
			PlayerPrefs.SetString("pethealthstate", this.petHealthState);
			PlayerPrefs.SetString("petmoodstate", this.petMoodState);
			PlayerPrefs.SetInt ("isfirstrun", this.isFirstRun ? 1 : 0);
			PlayerPrefs.Save ();
		} catch (System.Exception ex) {
			Debug.Log ("Exception while reseting game data: " + ex.Message);
			//If there's some error while saving the game, delete all saved keys!
			PlayerPrefs.DeleteAll ();
		}
	}
}
