/*
 * A play-room idle state in which a tap on the pet runs the play-room touch reaction.
 */
using UnityEngine;

public class PetIdleState : PetPlayRoomIdleState
{
    public void OnPetTap()
    {
        PlayRoomPetOnTouch();
    }
}
