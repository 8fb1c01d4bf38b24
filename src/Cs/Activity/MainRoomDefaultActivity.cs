/*
 * Extends the default room behaviour with a snail. When the snail is visible and within 2 units of
 * the pet, the pet's head follows it unless a random animation is playing, and random walk targets
 * are picked around the snail. When the snail is hidden, the base class handles both.
 */
using UnityEngine;

public class MainRoomDefaultActivity : RoomDefaultActivity
{

	[SerializeField]
	private MainRoomSnail snail;

	/// <summary>
	/// Tracks whether FollowTarget is active, so follow and stop calls happen once per change
	/// rather than on every update.
	/// </summary>
	private bool isLookingAtSnail;


	public override void Start() {
		base.Start();
	}

	public override void OnStart() {
		base.OnStart ();
		pet.HeadController.SetLockEyes( false );
		pet.HeadController.SetLockHead( false );
	}

	protected override void UpdateHeadFollow() {

		if (snail.IsVisible() && IsNearSnail()) {
			if(isInRandomAnimation) {
				if( isLookingAtSnail ) {
					pet.HeadController.StopFollowingTarget();
					isLookingAtSnail = false;
				}				
			} else {
				if (!isLookingAtSnail) {
					pet.HeadController.SetLockHead( false );
					pet.HeadController.SetLockEyes( false );
					pet.HeadController.FollowTarget ( snail.transform );
					isLookingAtSnail = true;
				}
			}
		} else {
			if( isLookingAtSnail ) {
				pet.HeadController.StopFollowingTarget();
				isLookingAtSnail = false;
			}
			base.UpdateHeadFollow();
		}
	}


	private bool IsNearSnail() {
		float followRange = 2;
		Vector3 snailPos = snail.transform.position;
		// The y value is copied from the pet, so the distance is horizontal only. For example, a
		// snail at (1, 0.3, 1) and the pet at the origin are about 1.41 apart, which counts as
		// near.
		snailPos.y = pet.transform.position.y;
		return Vector3.Distance ( snailPos, pet.transform.position ) < followRange;
	}

	protected override Vector3 GetRandomDestination() {
		if (snail.IsVisible ()) {
			Vector3 snailPos = snail.transform.position;
			snailPos.y = pet.transform.position.y;
			
			Vector2 randomPoint = GetRandomPointOnCircle(1.5f);
			
			Vector3 testPos = new Vector3(randomPoint.x, 0, randomPoint.y) + snailPos;
			NavMeshHit hit;
			
			// Keeps trying fresh points around the snail until one lies within 1.5 of the NavMesh;
			// hit.position is the point snapped onto the mesh.
			while (!NavMesh.SamplePosition(testPos, out hit,1.5f , 1)) {
				randomPoint = GetRandomPointOnCircle(1.5f);
				testPos = new Vector3(randomPoint.x, 0, randomPoint.y) + snailPos;
			}
			
			Vector3 destination = hit.position;
			return destination;
		}
		return base.GetRandomDestination ();
	}
}
