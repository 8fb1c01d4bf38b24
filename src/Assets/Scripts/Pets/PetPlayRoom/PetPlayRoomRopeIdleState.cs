/*
 * Holds the pet in the rope idle animation with moods stopped. If the nav agent is active, it is
 * stopped and disabled. Both start handlers run, in the order they were subscribed.
 */
using UnityEngine;

public class PetPlayRoomRopeIdleState : PetBaseState
{
    public PetPlayRoomRopeIdleState()
    {
        OnStarted += OnStart;
        OnStarted += DisableNavMeshAgent;
    }

    private void OnStart()
    {
        pet.MoodManager.StopAllMoods();
        pet.animationManager.CrossFadeAnimation("RopeIdle", 0.2f);
    }

    private void DisableNavMeshAgent()
    {
        if (pet.IsNavMeshAgentEnabled())
        {
            pet.GetNavMeshAgent().Stop();
            pet.DisableNavMeshAgent();
        }
    }
}
