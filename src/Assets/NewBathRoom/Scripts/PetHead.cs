/*
 * Adds nothing to FollowingTarget; PetHeadController finds it by type.
 */
using UnityEngine;

public class PetHead : FollowingTarget {
}
