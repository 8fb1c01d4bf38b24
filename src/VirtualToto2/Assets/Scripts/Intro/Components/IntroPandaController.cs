/*
 * Shows the panda by enabling the camera that renders it and hides it by disabling that camera. It
 * also relays the panda's OnPandaAnimated event as OnShown. Initialize must run first, because it
 * disables the camera and subscribes to the panda's event.
 */
using UnityEngine;

public class IntroPandaController : MonoBehaviour
{
    public delegate void IntroPandaControllerHandler();
    public event IntroPandaControllerHandler OnShown;

    [SerializeField]
    private IntroPanda panda;
    [SerializeField]
    private Camera pandaCamera;

    public void Initialize()
    {
        HidePandaImmediately();

        panda.OnPandaAnimated += HandleOnPandaAnimated;
    }

    private void HandleOnPandaAnimated()
    {
        // The handler removes itself, so OnShown fires at most once for each Initialize call, and
        // later OnPandaAnimated events are ignored.
        panda.OnPandaAnimated -= HandleOnPandaAnimated;

        if (OnShown != null)
        {
            OnShown();
        }
    }

    public void ShowPanda()
    {
        EnableCamera();

        panda.StartIdleAnimation();
    }

    public void ShowPandaRubbingEgg()
    {
        panda.StartRubEggAnimation();
    }

    private void HidePandaImmediately()
    {
        DisableCamera();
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
        pandaCamera.enabled = isEnabled;
    }
}
