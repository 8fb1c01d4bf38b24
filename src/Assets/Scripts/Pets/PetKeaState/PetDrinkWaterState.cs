/*
 * Takes the pet to water, lets it drink and brings it back, with each step started by an outside
 * call rather than by OnUpdate. Start records the origin and plays the walk-to-water animation.
 * OnStartWalkToWaterEnd tweens the pet onto the target transform, and the tween's end comes back
 * as OnMoveToWaterEnd. EndDrink cancels tweens and moves the pet back, and OnDrinkWaterEndToGround
 * restores moods and completes the state. SetWalkTarget must be called before the walk animation
 * ends.
 */
using UnityEngine;

public class PetDrinkWaterState : PetBaseState
{
    private Transform target;
    private Vector3 originPosition;
    private bool endDrink;

    public delegate void DrinkWaterEventHandler();

    public event DrinkWaterEventHandler OnDrinkStart;
    public event DrinkWaterEventHandler OnDrinkEnd;

    public PetDrinkWaterState()
    {
        OnStarted += OnStart;
    }

    private void OnStart()
    {
        pet.MoodManager.StopAllMoods();
        pet.animationManager.CrossFadeAnimation("StartWalkToWater", 0.3f);
        originPosition = pet.transform.position;
    }

    public override void OnUpdate()
    {
    }

    private void OnDrinkWaterStart()
    {
        if (OnDrinkStart != null)
        {
            OnDrinkStart();
        }
    }

    public void SetWalkTarget(Transform target)
    {
        this.target = target;
    }

    public void OnStartWalkToWaterEnd()
    {
        // Once EndDrink has run, a late walk-end call starts no new tween toward the water.
        if (endDrink) { return; }
        LeanTweenParams lparam = new LeanTweenParams();
        // The tween reports its end by name: it calls OnStateEvent on the state machine's object
        // with "OnMoveToWaterEnd" as the argument.
        lparam.onComplete = "OnStateEvent";
        lparam.onCompleteParams = "OnMoveToWaterEnd";
        lparam.onCompleteTarget = pet.stateMachine.gameObject;
        LeanTween.move(pet.gameObject, target.position, 1f, lparam.ToHash());
        LeanTween.rotate(pet.gameObject, target.rotation.eulerAngles, 1f);
    }

    public void OnMoveToWaterEnd()
    {
        pet.animationManager.CrossFadeAnimation(PetAnimationNames.waitToDrink, 0.3f);
        OnDrinkWaterStart();
    }

    public void DrinkWater()
    {
        pet.animationManager.CrossFadeAnimation(PetAnimationNames.drinkWater, 0.3f);
    }

    public void PauseDrink()
    {
        pet.animationManager.CrossFadeAnimation(PetAnimationNames.waitToDrink, 0.3f);
    }

    public void EndDrink()
    {
        pet.animationManager.CrossFadeAnimation("DrinkWaterEnd", 0.3f);

        // Cancelling first stops any walk or rotate tween still running, so it cannot compete with
        // the return tweens.
        LeanTween.cancel(pet.gameObject);

        // LookRotation(Vector3.back) gives a yaw of 180°, so the pet turns to face world -Z while
        // it walks back to the recorded origin.
        float angle = Quaternion.LookRotation(Vector3.back).eulerAngles.y;
        LeanTween.rotateY(pet.gameObject, angle, 0.5f);
        LeanTween.move(pet.gameObject, originPosition, 0.5f);
        endDrink = true;
    }

    public void OnDrinkWaterEnd()
    {
        if (OnDrinkEnd != null)
        {
            OnDrinkEnd();
        }
    }

    public void OnDrinkWaterEndToGround()
    {
        pet.MoodManager.StartAllMoods();
        OnStateComplete();
    }
}
