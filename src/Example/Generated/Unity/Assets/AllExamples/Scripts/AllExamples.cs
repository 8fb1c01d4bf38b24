using UnityEngine;

public class AllExamples : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Set before the overlay scene loads, so Show(true) runs with this connector.
		MainScreenOverlay.connector = new AllExamplesOverlayConnector();
		Application.LoadLevelAdditive("mainscreenoverlay");
		MainScreenOverlay.Show(true);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
