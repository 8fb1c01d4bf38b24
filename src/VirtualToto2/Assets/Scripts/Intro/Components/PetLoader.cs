using System.Collections;
using UnityEngine;

// Changes scene behind a loading animation: the animation comes in, the scene (the Intro or a room,
// by its RoomType name) loads and its music starts, the animation goes out, then OnLoadAnimationOutComplete fires.
// The new scene's scripts ask IsLoading() when they start and wait for that event.
public class PetLoader : MonoBehaviour
{
    public delegate void PetLoaderHandler(PetLoader petLoader);

    public static event PetLoaderHandler OnLoadAnimationOutComplete;

    private const string introSceneName = "Intro";
    private const float loadingAnimationTime = 0.5f;

    private static PetLoader loader;

    public static void LoadRoom(RoomType roomType)
    {
        Load(roomType.ToString());
    }

    public static void LoadIntro()
    {
        Load(introSceneName);
    }

    public static bool IsLoading()
    {
        return loader != null;
    }

    private static void Load(string sceneName)
    {
        if (loader == null)
        {
            GameObject loaderObject = new GameObject("PetLoader");
            DontDestroyOnLoad(loaderObject);
            loader = loaderObject.AddComponent<PetLoader>();
            loader.StartCoroutine(loader.LoadScene(sceneName));
        }
    }

    private IEnumerator LoadScene(string sceneName)
    {
        yield return new WaitForSeconds(loadingAnimationTime);
        Application.LoadLevel(sceneName);
        yield return null;
        PetMusicManager.StartMusicFor(sceneName);
        yield return new WaitForSeconds(loadingAnimationTime);
        loader = null;
        if (OnLoadAnimationOutComplete != null)
        {
            OnLoadAnimationOutComplete(this);
        }
        Destroy(gameObject);
    }
}
