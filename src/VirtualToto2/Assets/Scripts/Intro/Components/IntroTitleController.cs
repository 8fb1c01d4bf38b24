/*
 * Hides the title by disabling its camera and freezing the Fall animation at its start. ShowTitle
 * enables the camera and lets the fall play. Initialize must run before ShowTitle so that the fall
 * begins from its first frame.
 */
using UnityEngine;

public class IntroTitleController : MonoBehaviour
{
    [SerializeField]
    private IntroTitle title;
    [SerializeField]
    private Camera titleCamera;

    public void Initialize()
    {
        HideTitleImmediately();
    }

    public void ShowTitle()
    {
        EnableCamera();
        title.StartFalling();
    }

    private void HideTitleImmediately()
    {
        DisableCamera();
        title.PrepareForFalling();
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
        titleCamera.enabled = isEnabled;
    }
}
