using UnityEngine;

public class IntroTitleController : MonoBehaviour
{
    [SerializeField]
    private IntroTitle title;
    [SerializeField]
    private Camera titleCamera;

    public void Initialize()
    {
        HideTotoImmediately();
    }

    public void ShowTitle()
    {
        EnableCamera();
        title.StartFalling();
    }

    private void HideTotoImmediately()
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

    private void ToggleCamera(bool isEnbaled)
    {
        titleCamera.enabled = isEnbaled;
    }
}
