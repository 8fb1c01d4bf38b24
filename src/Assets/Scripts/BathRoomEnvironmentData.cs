/*
 * Supplies scene positions grouped as the children of three parent transforms, keyed by
 * BathRoomPointsType. Queries pick a random child, a random child farther than a minimum distance,
 * or the child farthest from a given position. An empty group or no qualifying child yields the
 * zero vector, or null for the Transform query. The type map is built in Start, so queries need
 * Start to have run.
 */
using UnityEngine;
using System.Collections.Generic;

public class BathRoomEnvironmentData : MonoBehaviour {
	[SerializeField] private Transform randomPositionParent;
	[SerializeField] private Transform frogLandsPositionParent;
	[SerializeField] private Transform frogClaimbToPositionParent;
	private Dictionary<BathRoomPointsType, Transform> pointParents;
	private Transform curSelectedParent;
	/// <summary>
	/// Scratch list reused by every query and cleared at the start of each one.
	/// </summary>
	private List<int> indexesList = new List<int>();


	// Use this for initialization
	void Start () {
		this.pointParents = new Dictionary<BathRoomPointsType, Transform>();
		this.pointParents.Add(BathRoomPointsType.RandomPositionOnNavMesh, this.randomPositionParent);
		this.pointParents.Add(BathRoomPointsType.FrogLandsPoint, this.frogLandsPositionParent);
		this.pointParents.Add(BathRoomPointsType.FrogClaimbToPoint, this.frogClaimbToPositionParent);
	}
	

	public Vector3 GetRandomPosition(BathRoomPointsType type = BathRoomPointsType.RandomPositionOnNavMesh)
	{
		// A type missing from pointParents makes the indexer throw KeyNotFoundException.
		curSelectedParent = pointParents[type];
		int childCount = curSelectedParent.childCount;
		if (childCount > 0)
		{
			// The integer Random.Range excludes its upper bound, so any child 0..childCount-1 can
			// be chosen.
			return curSelectedParent.GetChild(Random.Range(0,childCount)).position;
		}
		else
		{
			// Return a zero position 
			return new Vector3(0.0f, 0.0f, 0.0f);
		}
	}

	/// <summary>
	/// Only children strictly farther than minDistance are candidates: with children at distances
	/// 0.5, 2 and 3 and minDistance 1, the last two are drawn evenly.
	/// </summary>
	public Vector3 GetRandomPosition(Vector3 curPos, float minDistance, BathRoomPointsType type = BathRoomPointsType.RandomPositionOnNavMesh) {
		curSelectedParent = pointParents[type];
		int childCount = curSelectedParent.childCount;
		if (childCount > 0) {
			indexesList.Clear();
			for (int i = 0; i < childCount; i++) {
				float d = Vector3.Distance(curPos, curSelectedParent.GetChild(i).position);
				if (d > minDistance) {
					indexesList.Add(i);
				}
			}
			if (indexesList.Count > 0) {
				int itemIndex = Random.Range(0, indexesList.Count);
				return curSelectedParent.GetChild(indexesList[itemIndex]).position;
			}
		}
		// Return a zero position 
		return new Vector3(0.0f, 0.0f, 0.0f);
	}
	public Vector3 GetFarthestRandomPosition(Vector3 curPos, BathRoomPointsType type = BathRoomPointsType.RandomPositionOnNavMesh)
	{
		curSelectedParent = pointParents[type];
		int childCount = curSelectedParent.childCount;
		if (childCount > 0)
		{
			// Starting below any real distance means the first child always wins at first, so an
			// index is found whenever children exist; ties keep the earlier child.
			float maxDistance = -1;
			int maxDistanceIndex = -1;
			for (int i = 0; i < childCount; i++)
			{
				float d = Vector3.Distance(curPos, curSelectedParent.GetChild(i).position);
				if (d > maxDistance)
				{
					maxDistance = d;
					maxDistanceIndex = i;
				}
			}
			if (maxDistanceIndex >= 0)
			{
				return curSelectedParent.GetChild(maxDistanceIndex).position;
			}
		}
		// Return a zero position 
		return new Vector3(0.0f, 0.0f, 0.0f);
	}

	/// <summary>
	/// Despite the name the choice is deterministic: the child farthest from curPos, as a
	/// Transform, or null for an empty group.
	/// </summary>
	public Transform GetFarthestRandomPoint(Vector3 curPos, BathRoomPointsType type = BathRoomPointsType.RandomPositionOnNavMesh)
	{
		curSelectedParent = pointParents[type];
		int childCount = curSelectedParent.childCount;
		if (childCount > 0)
		{
			float maxDistance = -1;
			int maxDistanceIndex = -1;
			for (int i = 0; i < childCount; i++)
			{
				float d = Vector3.Distance(curPos, curSelectedParent.GetChild(i).position);
				if (d > maxDistance)
				{
					maxDistance = d;
					maxDistanceIndex = i;
				}
			}
			if (maxDistanceIndex >= 0)
			{
				return curSelectedParent.GetChild(maxDistanceIndex);
			}
		}
		// Return null
		return null;
	}
}
