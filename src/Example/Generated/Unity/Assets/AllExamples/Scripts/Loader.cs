using System.Collections;
using UnityEngine;

// Loads a scene; once it is loaded, OnLoadAdditionalScenes lets listeners add scenes to it
// (GetLoadingScene tells which scene is being loaded).
public class Loader : MonoBehaviour {
	public delegate void LoaderHandler(Loader loader);

	public static event LoaderHandler OnLoadAdditionalScenes;

	private static Loader loader;

	private string sceneName;

	public static void LoadScene(string sceneName) {
		GameObject loaderObject = new GameObject("Loader");
		DontDestroyOnLoad(loaderObject);
		loader = loaderObject.AddComponent<Loader>();
		loader.sceneName = sceneName;
		loader.StartCoroutine(loader.Load());
	}

	public static bool IsLoading() {
		return loader != null;
	}

	public static string GetLoadingScene() {
		return loader.sceneName;
	}

	private IEnumerator Load() {
		Application.LoadLevel(sceneName);
		yield return null;
		if (OnLoadAdditionalScenes != null) {
			OnLoadAdditionalScenes(this);
		}
		loader = null;
		Destroy(gameObject);
	}
}
