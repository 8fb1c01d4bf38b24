using UnityEngine;

// Starts the Intro: initialises its components, then the logo fades out, the title falls and Toto climbs up;
// once Toto is up the panda rubs its egg, and once it has, the play button is enabled.
public class IntroController : MonoBehaviour
{
    [SerializeField]
    private SoundManager soundManager;
    [SerializeField]
    private IntroLogo logo;
    [SerializeField]
    private IntroTitleController titleController;
    [SerializeField]
    private IntroTotoController totoController;
    [SerializeField]
    private IntroPandaController pandaController;
    [SerializeField]
    private IntroPlayButton playButton;

    void Start()
    {
        soundManager.Initialize();
        titleController.Initialize();
        totoController.Initialize();
        pandaController.Initialize();
        playButton.Initialize();

        logo.OnFadeOut += HandleOnLogoFadeOut;
        totoController.OnShown += HandleOnTotoShown;
        pandaController.OnShown += HandleOnPandaShown;
        logo.FadeOut();

        // Each scene's music is the clip of its name; PetLoader starts it for the scenes it loads.
        PetMusicManager.SetClipNameSupplier(sceneName => sceneName);
        if (!PetLoader.IsLoading())
        {
            PetMusicManager.StartMusicFor(Application.loadedLevelName);
        }
    }

    private void HandleOnLogoFadeOut()
    {
        titleController.ShowTitle();
        totoController.ShowToto();
        pandaController.ShowPanda();
    }

    private void HandleOnTotoShown()
    {
        pandaController.ShowPandaRubbingEgg();
    }

    private void HandleOnPandaShown()
    {
        playButton.EnableButton();
    }
}
