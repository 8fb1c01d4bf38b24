/*
 * Moves its object on a repeating timer, either to a randomly chosen listed transform or to a
 * random offset from the world position recorded in Awake.
 */
using UnityEngine;

public class PlayRoomTargetRandomPosition : MonoBehaviour {
	
	Vector3 originalPosition;
	
	[SerializeField]
	bool useRandomPos;
	
	[SerializeField]
	Transform[] randomPositions;
	
	public Vector3 from = new Vector3(-0.1f, 0.0f, -0.1f);
	public Vector3 to = new Vector3(0.1f, 0.1f, 0.1f);
	public float updateIntervel = 3.0f;
	
	/// <summary>
	/// Starting at -1 makes the first move happen one second after start, and later ones every
	/// updateIntervel seconds.
	/// </summary>
	float accTimeToChangePosition = -1.0f;
	
	void Awake () {
		this.originalPosition = this.transform.position;
	}
	
	void Update () {
		if (this.accTimeToChangePosition < 0) {
			this.accTimeToChangePosition += Time.deltaTime;
			
			if (this.accTimeToChangePosition >= 0) {
				this.accTimeToChangePosition -= this.updateIntervel;
				
				if (this.useRandomPos && this.randomPositions.Length > 0) {
					int posIndex = Random.Range(0, this.randomPositions.Length);
					this.transform.position = this.randomPositions[posIndex].position;
				} else {
					// One scalar drives the Lerp, so the offset lies on the segment from from to
					// to, not in the box between them; 0.5 gives (0, 0.05, 0) with the defaults.
					this.transform.position = this.originalPosition + Vector3.Lerp(this.from, this.to, Random.Range(0.0f, 1.0f));
				}
			}
		}
	}
}
