using UnityEngine;

/// <summary>
/// Food room rope.
/// 
/// 
///  control sausage rope
/// 
/// </summary>
public class FoodRoomRope : MonoBehaviour
{
    /// <summary>
    /// The move speed.
    /// 
    /// </summary>
    public float moveSpeed;

    /// <summary>
    /// The is moving.
    /// 
    /// </summary>
    private bool isMoving;

    /// <summary>
    /// The current speed.
    /// 
    /// </summary>
    private float curSpeed;

    private void Start()
    {
        isMoving = false;
    }

    private void Update()
    {
        if(isMoving)
        {
            UpdateMove();
        }
    }

    /// <summary>
    /// Starts the move.
    /// 
    /// </summary>
    public void StartMove()
    {
        isMoving = true;

        // Each StartMove schedules one rope sound 0.5 s later.
        Invoke("PlayRopeSound", 0.5f);
    }

    /// <summary>
    /// Plaies the rope sound.
    /// 
    /// 
    /// this object is a sausage 's rope.  when rope moave, rope sound is played
    /// 
    /// </summary>
    private void PlayRopeSound()
    {
        RoomActivityController.GetController().GetSoundManager().PlayOneShot("sandwishrope", 1.0f);
    }

    /// <summary>
    /// Stops the move.
    /// 
    /// </summary>
    public void StopMove()
    {
        isMoving = false;
    }

    /// <summary>
    /// Updates the move.
    /// 
    /// 
    ///   control moving ( using shader)
    /// 
    /// </summary>
    private void UpdateMove()
    {
        curSpeed += moveSpeed;
        // Wraps the scroll value into [0, 10). For example, a moveSpeed of 2 at 7 s gives 14,
        // which wraps to 4.
        curSpeed = Mathf.Repeat(moveSpeed * Time.time, 10);
        renderer.material.SetFloat("_ScrollYSpeed", curSpeed);
    }
}
