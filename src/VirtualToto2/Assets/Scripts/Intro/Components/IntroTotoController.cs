/*
 * Wraps IntroToto behind a camera. Initialize sets up Toto, disables the camera, freezes the climb
 * and subscribes to OnTotoClimbed. ShowToto enables the camera and releases the climb, and OnShown
 * is raised each time Toto reports it has climbed. Initialize must come first, because the
 * PrepareForClimbing call inside it is what lets StartClimbing act.
 */
using UnityEngine;

public class IntroTotoController : MonoBehaviour
{
    public delegate void IntroTotoControllerHandler();
    public event IntroTotoControllerHandler OnShown;

    [SerializeField]
    private IntroToto toto;
    [SerializeField]
    private Camera totoCamera;

    public void Initialize()
    {
        toto.Initialize();

        HideTotoImmediately();

        toto.OnTotoClimbed += HandleOnTotoClimbed;
    }

    private void HandleOnTotoClimbed()
    {
        if (OnShown != null)
        {
            OnShown();
        }
    }

    public void ShowToto()
    {
        EnableCamera();
        toto.StartClimbing();
    }

    private void HideTotoImmediately()
    {
        DisableCamera();
        toto.PrepareForClimbing();
    }

    private void EnableCamera()
    {
        ToggleCamera(true);
    }

    private void DisableCamera()
    {
        ToggleCamera(false);
    }

    private void ToggleCamera(bool isEnabled)
    {
        totoCamera.enabled = isEnabled;
    }
}
