/*
 * Loads the scene named in scene when touched, unless a load is already in progress.
 */
using UnityEngine;

public class ExampleButton : MonoBehaviour {
	public string scene;
	
	// Use this for initialization
	void Start () {		
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
	}
	
	private void OnTouch( UnityInputDetectorTouch touch )
	{
		if ( Loader.IsLoading() == false )
		{
			ExampleLoader.LoadScene(scene);
		}
	}
}
