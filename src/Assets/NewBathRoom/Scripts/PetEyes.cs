/*
 * Adds nothing to FollowingTarget; PetHeadController finds two by type.
 */
using UnityEngine;

public class PetEyes : FollowingTarget {
}
