/*
 * Pet state that plays a jump animation and keeps turning the pet toward a bird until EndJump is
 * called. SetTargetBird must supply the bird before the state starts, because OnStart reads its
 * position.
 */
using UnityEngine;

public class PetChaseBirdState : PetBaseState
{
    const float lookTargetLerpSpeed = 0.1f;

    public PetChaseBirdState()
    {
        OnStarted += OnStart;
    }

    Transform curBird;

    bool isRotating;
    Vector3 lookTarget;
    private void OnStart()
    {
        pet.animationManager.CrossFadeAnimation("ChaseBirdJump", 0.3f);
        Vector3 dir = pet.transform.position - curBird.transform.position;
        pet.MoodManager.StopAllMoods();

        isRotating = true;
        // The look point starts two units ahead of the pet, so the first LookAt keeps the current
        // heading and the turn then eases toward the bird.
        lookTarget = pet.transform.position + pet.transform.forward * 2;
    }

    public override void OnUpdate()
    {
        if (isRotating)
        {
            LookAtBird();
        }
    }

    void LookAtBird()
    {
        Vector3 curBirdPos = curBird.position;
        // The bird's height is replaced by the pet's, so the pet turns only around the vertical
        // axis.
        curBirdPos.y = pet.transform.position.y;

        // MoveTowards moves the look point at most 0.1 units per update, whatever the frame time.
        lookTarget = Vector3.MoveTowards(lookTarget, curBirdPos, lookTargetLerpSpeed);

        pet.transform.LookAt(lookTarget);
    }

    public void SetTargetBird(Transform birdTransform)
    {
        curBird = birdTransform;
    }

    /// <summary>
    /// Stops the turning and restores the moods that were stopped when the state started.
    /// </summary>
    public void EndJump()
    {
        isRotating = false;

        pet.animationManager.CrossFadeAnimation(PetAnimationNames.idle, 0.3f);
        pet.MoodManager.StartAllMoods();
    }

    public void StartToTurn() { }
    public void EndToTurn() { }
}
