/// <summary>
/// The ball play's two sub-activities: idling and chasing the ball.
/// </summary>
public enum PlayBallSubAcitivityEnum {
  IdleActivity,
  ChasingBall
}
