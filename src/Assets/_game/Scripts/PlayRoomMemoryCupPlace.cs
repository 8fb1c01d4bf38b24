/*
 * Owns one cup and an optional pet at a spot. It animates the cup through appear, lift, lower and
 * hide with LeanTween, and raises OnCupUp, OnCupDown and OnCupHidden when the matching tween ends.
 * Cup touches are forwarded as OnCupPlaceTouched. Completion callbacks are named by string on this
 * object, so OnPutCupUp, MoveCupToZero, OnPutCupDown and OnHideCup must keep those names. Lowering
 * chains a rotation to zero with MoveCupToZero, which drops the cup with a bounce. Start hides the
 * cup at scale zero.
 */
using UnityEngine;

public class PlayRoomMemoryCupPlace : MonoBehaviour
{
    public delegate void PlayRoomMemoryCupPlaceHandler(PlayRoomMemoryCupPlace cupPlace);
    public event PlayRoomMemoryCupPlaceHandler OnCupDown;
    public event PlayRoomMemoryCupPlaceHandler OnCupUp;
    public event PlayRoomMemoryCupPlaceHandler OnCupPlaceTouched;
    public event PlayRoomMemoryCupPlaceHandler OnCupHidden;

    [SerializeField]
    private PlayRoomMemoryCupPlaceType placeType;
    [SerializeField]
    private PlayRoomMemoryCup cup;
    [SerializeField]
    private Transform cupUpPoint;
    private Pet pet;

    /// <summary>
    /// Set in Start, so the sound-playing methods need Start to have run.
    /// </summary>
    private SoundManager soundManager;

    [SerializeField]
    private Vector3 cupScaleUpStart = Vector3.zero;

    void Start()
    {
        soundManager = RoomActivityController.GetController().GetSoundManager();
        // The serialized cup is attached again, so its touch handler is removed and re-added
        // rather than doubled.
        AttachCup(cup);
        HideCupImmediately();
    }

    public Transform GetCupUpPoint()
    {
        return cupUpPoint;
    }

    public void AttachPet(Pet pet)
    {
        this.pet = pet;
        if (this.pet != null)
        {
            this.pet.transform.parent = transform;
        }
    }

    public Pet GetPet()
    {
        return pet;
    }

    public bool HasPet()
    {
        bool hasPet = pet != null;
        return hasPet;
    }

    void OnCupTouched(PlayRoomMemoryCup cup)
    {
        if (OnCupPlaceTouched != null)
        {
            OnCupPlaceTouched(this);
        }
    }

    void OnPutCupUp()
    {
        if (OnCupUp != null)
        {
            OnCupUp(this);
        }
    }

    void OnPutCupDown()
    {
        if (OnCupDown != null)
        {
            OnCupDown(this);
        }
    }

    void OnHideCup()
    {
        if (OnCupHidden != null)
        {
            OnCupHidden(this);
        }
    }

    public PlayRoomMemoryCup GetCup()
    {
        return cup;
    }

    /// <summary>
    /// The new cup must be non-null, because its event is subscribed right away. Only the current
    /// cup forwards touches.
    /// </summary>
    public void AttachCup(PlayRoomMemoryCup cup)
    {
        if (this.cup != null)
        {
            this.cup.OnCupTouched -= OnCupTouched;
        }
        this.cup = cup;
        this.cup.OnCupTouched += OnCupTouched;
        this.cup.transform.parent = transform;
    }

    /// <summary>
    /// Used when the dock item arrives: the cup snaps to the up point, takes its start scale, and
    /// begins pulsing.
    /// </summary>
    public void ShowCupInStart()
    {
        PutCupUpImmediately();
        ScaleUpCupToStartImmediately();
        PulseCup();
    }

    void PulseCup()
    {
        LeanTweenParams param = new LeanTweenParams();
        param.orientToPath = false;
        param.loopType = LeanTweenType.pingPong;
        param.easeType = LeanTweenType.easeInOutQuad;
        // The ping-pong loop runs until cancelled, which AppearAndPutCupDown and HideCup do. A
        // scale of 0.5 pulses between 0.5 and 0.75 every 0.8s.
        Vector3 scale = 1.5f * cup.transform.localScale;
        LeanTween.scale(cup.gameObject, scale, 0.8f, param.ToHash());
    }

    public void PutCupUp()
    {
        PutCupUp(0);
    }

    /// <summary>
    /// The move takes 0.5s and the rotation 1s, so OnCupUp fires after delay plus 1s, once the cup
    /// is already in place.
    /// </summary>
    public void PutCupUp(float delay)
    {
        RotateCupToUpPoint(delay);
        MoveCupToUpPoint(delay);
    }

    void PutCupUpImmediately()
    {
        Transform cupTransform = cup.transform;
        cupTransform.localPosition = cupUpPoint.localPosition;
        cupTransform.localRotation = cupUpPoint.localRotation;
    }

    void RotateCupToUpPoint(float delay)
    {
        LeanTweenParams param = new LeanTweenParams();
        param.delay = delay;
        param.orientToPath = false;
        param.easeType = LeanTweenType.easeOutBack;
        param.onComplete = "OnPutCupUp";
        param.onCompleteTarget = gameObject;
        Vector3 rotation = cupUpPoint.localRotation.eulerAngles;
        LeanTween.rotateLocal(cup.gameObject, rotation, 1f, param.ToHash());
    }

    void MoveCupToUpPoint(float delay)
    {
        ShowShadow();
        // The shadow and the sound happen at call time, whatever the delay.
        soundManager.PlayOneShot("cupopen", 1f);
        LeanTweenParams param = new LeanTweenParams();
        param.delay = delay;
        param.orientToPath = false;
        param.easeType = LeanTweenType.easeOutCubic;
        Vector3 position = cupUpPoint.localPosition;
        LeanTween.moveLocal(cup.gameObject, position, 0.5f, param.ToHash());
    }

    void ShowShadow()
    {
        // The shadow is shown only when a pet is attached.
        if (HasPet())
        {
            pet.EffectManager.ShowShadow();
        }
    }

    public void AppearAndPutCupDown(float delay)
    {
        // A still-running pulse or lift is cancelled first, so it cannot fight the new scale and
        // rotation.
        LeanTween.cancel(cup.gameObject);
        PutCupUpImmediately();
        ScaleUpCup(delay);
        RotateCupToZero(delay);
    }

    void ScaleUpCup(float delay)
    {
        // The cup grows to one from either the start scale or its current scale.
        if (cupScaleUpStart != Vector3.zero)
        {
            cup.transform.localScale = cupScaleUpStart;
        }
        LeanTweenParams param = new LeanTweenParams();
        param.delay = delay;
        param.orientToPath = false;
        param.easeType = LeanTweenType.easeOutBack;
        LeanTween.scale(cup.gameObject, Vector3.one, 0.5f, param.ToHash());
        // The appear sound is timed to the start of the delayed scale tween.
        Invoke("OnCupScaleUp", delay);
    }

    void OnCupScaleUp()
    {
        soundManager.PlayOneShot("cupappears", 1f);
    }

    void ScaleUpCupToStartImmediately()
    {
        if (cupScaleUpStart != Vector3.zero)
        {
            cup.transform.localScale = cupScaleUpStart;
        }
    }

    public void HideCup(float delay)
    {
        // Earlier tweens are cancelled so the shrink runs alone. OnCupHidden fires after delay
        // plus 0.5s.
        LeanTween.cancel(cup.gameObject);
        LeanTweenParams param = new LeanTweenParams();
        param.delay = delay;
        param.orientToPath = false;
        param.easeType = LeanTweenType.easeInBack;
        param.onComplete = "OnHideCup";
        param.onCompleteTarget = gameObject;
        LeanTween.scale(cup.gameObject, Vector3.zero, 0.5f, param.ToHash());
    }

    void HideCupImmediately()
    {
        cup.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// This has no delay and takes 0.5s, where RotateCupToZero takes 1s after a delay. Both end in
    /// MoveCupToZero.
    /// </summary>
    public void PutCupDown()
    {
        LeanTweenParams param = new LeanTweenParams();
        param.orientToPath = false;
        param.easeType = LeanTweenType.easeOutQuad;
        param.onComplete = "MoveCupToZero";
        param.onCompleteTarget = gameObject;
        LeanTween.rotateLocal(cup.gameObject, Vector3.zero, 0.5f, param.ToHash());
    }

    void RotateCupToZero(float delay)
    {
        LeanTweenParams param = new LeanTweenParams();
        param.delay = delay;
        param.orientToPath = false;
        param.easeType = LeanTweenType.easeOutBack;
        param.onComplete = "MoveCupToZero";
        param.onCompleteTarget = gameObject;
        LeanTween.rotateLocal(cup.gameObject, Vector3.zero, 1f, param.ToHash());
    }

    void MoveCupToZero()
    {
        LeanTweenParams param = new LeanTweenParams();
        param.orientToPath = false;
        param.easeType = LeanTweenType.easeOutBounce;
        param.onComplete = "OnPutCupDown";
        param.onCompleteTarget = gameObject;
        LeanTween.moveLocal(cup.gameObject, Vector3.zero, 0.9f, param.ToHash());
        // The fall sound and shadow removal come 0.3s into the 0.9s drop.
        Invoke("PlayFallDownSound", 0.3f);
    }

    void PlayFallDownSound()
    {
        if (HasPet())
        {
            pet.EffectManager.HideShadow();
        }
        soundManager.PlayOneShot("cupfall", 0.6f);
    }
}
