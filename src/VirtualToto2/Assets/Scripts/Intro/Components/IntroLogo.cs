/*
 * Fades the logo sprite out and then the background sprite, each over 0.8 seconds with sine
 * easing, and raises OnFadeOut once both are hidden. FadeOut starts a chain in which each tween's
 * completion callback hides the sprite it just faded and starts the next step. HideImmediately
 * switches both renderers off at once without raising the event.
 */
using UnityEngine;

public class IntroLogo : MonoBehaviour
{
    public delegate void IntroLogoHandler();
    public event IntroLogoHandler OnFadeOut;

    [SerializeField]
    private tk2dSprite logoSprite;
    [SerializeField]
    private tk2dSprite backgroundSprite;

    void Start()
    {

    }

    public void HideImmediately()
    {
        HideSprite(logoSprite);
        HideSprite(backgroundSprite);
    }

    public void FadeOut()
    {
        FadeOutLogo();
    }

    private void FadeOutLogo()
    {
        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.easeType = LeanTweenType.easeInOutSine;
        tweenParams.onComplete = "OnFadeOutLogoComplete";
        tweenParams.onCompleteTarget = gameObject;

        // Tweens a value from 1 to 0 over 0.8 seconds and passes each step to UpdateFadeOutLogo.
        // The completion handler is looked up by its string name on gameObject, so renaming
        // OnFadeOutLogoComplete would break the chain.
        LeanTween.value(gameObject, UpdateFadeOutLogo, 1f, 0f, 0.8f, tweenParams.ToHash());
    }

    private void UpdateFadeOutLogo(float alpha)
    {
        UpdateSpriteAlpha(logoSprite, alpha);
    }

    private void OnFadeOutLogoComplete()
    {
        HideSprite(logoSprite);
        FadeOutBackground();
    }

    private void FadeOutBackground()
    {
        LeanTweenParams tweenParams = new LeanTweenParams();
        tweenParams.easeType = LeanTweenType.easeInOutSine;
        tweenParams.onComplete = "OnFadeOutBackgroundComplete";
        tweenParams.onCompleteTarget = gameObject;

        LeanTween.value(gameObject, UpdateFadeOutBackground, 1f, 0f, 0.8f, tweenParams.ToHash());
    }

    private void UpdateFadeOutBackground(float alpha)
    {
        UpdateSpriteAlpha(backgroundSprite, alpha);
    }

    private void OnFadeOutBackgroundComplete()
    {
        HideSprite(backgroundSprite);

        if (OnFadeOut != null)
        {
            OnFadeOut();
        }
    }

    private void UpdateSpriteAlpha(tk2dSprite sprite, float alpha)
    {
        // Color is a struct, so it is copied, its alpha changed, and the copy assigned back to the
        // sprite.
        Color color = sprite.color;
        color.a = alpha;
        sprite.color = color;
    }

    private void HideSprite(tk2dSprite sprite)
    {
        sprite.renderer.enabled = false;
    }
}
