/*
 * Runs a small phase machine for rope jumping. The rope entering moves Standing to RopeHit. A jump
 * from Standing or RopeHit plays the jump and moves to Jumping, and the jump's end returns to
 * Standing and reports success. If the rope exits while still in RopeHit, a miss is reported and
 * the state completes.
 */
using UnityEngine;

public class PetPlayRoomRopeJumpingState : PetBaseState
{
    private enum JumpingPhase
    {
        Standing,
        RopeHit,
        Jumping,
    }
      
    /// <summary>
    /// Starts as Standing, the enum's default value, and is not reset on later starts.
    /// </summary>
    private JumpingPhase jumpingPhase;
    private PlayRoomRopeRewardManager ropeRewardManager;

    public PetPlayRoomRopeJumpingState()
    {
        OnStarted += HandleOnStarted;
    }

    private void HandleOnStarted()
    {
        ropeRewardManager = PlayRoomRopeRewardManager.GetManager();
    }

    private void SetPhase(JumpingPhase jumpingPhase)
    {
        this.jumpingPhase = jumpingPhase;
    }

    private bool AssertPhase(JumpingPhase jumpingPhase)
    {
        var isInPhase = (this.jumpingPhase == jumpingPhase);
        return isInPhase;
    }

    public void RopeEnter(PlayRoomRope rope)
    {
        if (AssertPhase(JumpingPhase.Standing))
        {
            SetPhase(JumpingPhase.RopeHit);
        }
    }  

    /// <summary>
    /// Exits while Standing or Jumping are ignored; only a rope that entered and left without a
    /// jump counts as a miss.
    /// </summary>
    public void RopeExit(PlayRoomRope rope)
    {
        if (AssertPhase(JumpingPhase.RopeHit))
        {
            DoJumpMissed();
        }
    }  

    /// <summary>
    /// Calls while already Jumping are ignored, so a second jump mid-air has no effect.
    /// </summary>
    public void Jump(PlayRoomRope rope)
    {
        switch (jumpingPhase)
        {
            case JumpingPhase.Standing:
            case JumpingPhase.RopeHit:
                DoJump();
                break;
        }     
    }

    private void DoJump()
    {
        SetPhase(JumpingPhase.Jumping);
        pet.animationManager.CrossFadeAnimation("RopeJump", 0.1f);
    }

    /// <summary>
    /// Success is reported to both the reward manager and the thinking controller, and a new jump
    /// can follow at once.
    /// </summary>
    public void OnJumpComplete()
    {
        SetPhase(JumpingPhase.Standing);
        ropeRewardManager.OnJumpComplete();
        pet.ThinkingController.HandleOnActivityCompleted(RoomActivityType.Rope);
    }  
        
    private void DoJumpMissed()
    {
        ropeRewardManager.OnJumpFailComplete();
        OnStateComplete();
    }
}
