/*
 * Plays a push animation. When the animation calls OnPushBall, the ball is pushed only if it is
 * close and roughly ahead of the pet; otherwise the state completes early. OnPushComplete reports
 * the push to the ball reward manager and completes the state.
 */
using UnityEngine;

public class PetPushBallState : PetBaseState
{
    const float force = 100f;
    const float maxAngle = 20f;
    const float maxDistance = 1.3f;
    PlayRoomBall ball;

    public PetPushBallState(PlayRoomBall targetBall)
    {
        stateName = StateEnum.PushBall;
        OnStarted += OnStart;
        OnExited += OnExit;
        ball = targetBall;
    }

    private void OnStart()
    {
        pet.MoodManager.StopAllMoods();
        pet.animationManager.GetAnimator().speed = 1f;
        pet.animationManager.CrossFadeAnimation("PushBall", 0.1f);
        pet.SoundManager.PlayOneShot("pushball", 1f);
    }

    private void OnExit()
    {
    }

    public void OnPushBall()
    {
        TestPush();
    }

    public void OnPushComplete()
    {
        PlayRoomBallRewardManager.GetManager().OnBallPush();
        OnStateComplete();
    }

    private void TestPush()
    {
        var petBallVec = (ball.transform.position - pet.transform.position).ModifyY(0).normalized;
        // Vector3.Angle ignores vector length, so the flattened forward needs no normalizing.
        var petDir = pet.transform.forward.ModifyY(0);
        var distance = Vector3.Distance(pet.transform.position, ball.transform.position);
        // The pet must face within 20° of the ball on the horizontal plane and be within 1.3
        // units. A ball 1 unit away and 15° off is pushed; one 25° off is not.
        if (Vector3.Angle(petBallVec, petDir) <= maxAngle && distance <= maxDistance)
        {
            // A force of 100 along the flattened pet-to-ball direction, so the push has no
            // vertical part.
            var force = (ball.transform.position - pet.transform.position).ModifyY(0).normalized * PetPushBallState.force;
            ball.rigidbody.AddForce(force);
        }
        else
        {
            OnStateComplete();
        }
    }
}
