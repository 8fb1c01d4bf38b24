/*
 * Loads scenes through Loader and adds the backbutton scene over any loading scene except
 * allexamples.
 */
using UnityEngine;

public class ExampleLoader : MonoBehaviour {
	
	public static void LoadScene(string name) {
		Loader.LoadScene(name);
	}
	
	public void Start() {
		Loader.OnLoadAdditionalScenes += OnLoadAdditionalScenes;
	}
	
	private void OnLoadAdditionalScenes(Loader loader)
	{
		if ( Loader.GetLoadingScene() != "allexamples" )
		{
			// Unsubscribing here keeps this handler from adding backbutton again on later loads.
			Loader.OnLoadAdditionalScenes -= OnLoadAdditionalScenes;
			Application.LoadLevelAdditive("backbutton");		
		}
	}
}
