using LorleMex;
using UnityEngine;

// The back button of scene "backbutton", which ExampleLoader adds to every example: the back key returns to the examples.
public class ExampleBackButton : MonoBehaviour {
	private void Start() {
		GetComponent<CsBackButtonListener>().OnBackButtonTouched += OnBackButtonTouched;
	}

	private void OnBackButtonTouched(CsBackButtonListener backButtonListener) {
		if (Loader.IsLoading() == false) {
			ExampleLoader.LoadScene("allexamples");
		}
	}
}
