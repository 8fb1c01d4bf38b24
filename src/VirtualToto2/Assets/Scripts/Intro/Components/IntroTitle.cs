/*
 * Holds the title's Fall animation at its first frame with speed zero until StartFalling resumes
 * it at normal speed. PlayLogoSound plays the "logo" clip at full volume.
 */
using UnityEngine;

public class IntroTitle : MonoBehaviour
{
    [SerializeField]
    private Animator titleAnimator;
    [SerializeField]
    private SoundManager soundManager;

    void Start()
    {

    }

    public void PrepareForFalling()
    {
        titleAnimator.speed = 0;
        titleAnimator.Play("Fall", 0, 0);
    }

    public void StartFalling()
    {
        titleAnimator.speed = 1;
    }

    private void PlayLogoSound()
    {
        soundManager.PlayOneShot("logo", 1f);
    }
}
