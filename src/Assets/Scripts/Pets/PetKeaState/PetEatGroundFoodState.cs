/*
 * Adds no behaviour to PetNavWalkToState: its constructor, Start and Update are all empty.
 */
using UnityEngine;

public class PetEatGroundFoodState : PetNavWalkToState
{
    public PetEatGroundFoodState()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
