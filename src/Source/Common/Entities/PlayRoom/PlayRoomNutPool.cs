/*
 * Pre-instantiates poolSize nuts as inactive children in Awake and hands them out round robin.
 * Nothing is returned to the pool: once every nut has been handed out, the oldest is reset and
 * reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayRoomNutPool : MonoBehaviour {
	
	public GameObject nutPrefab;
	
	[SerializeField]
	int poolSize = 4;
	List<PlayRoomNut> nutsPool;
	int curUsedIndex;
	
	public PlayRoomNut GetOneNut ()
	{
		// With poolSize 4 the handed-out indices run 0, 1, 2, 3, 0, 1 and so on.
		PlayRoomNut nut = this.nutsPool[this.curUsedIndex];
		nut.gameObject.SetActive(true);
		nut.Reset();
		
		this.curUsedIndex++;
		if (this.curUsedIndex >= this.nutsPool.Count) {
			this.curUsedIndex = 0;
		}
		
		return nut;
	}
	
	void Awake () {
		this.nutsPool = new List<PlayRoomNut>();
		
		for (int i = 0; i < this.poolSize; i++) {
			GameObject nut = Instantiate(this.nutPrefab) as GameObject;
			nut.transform.parent = this.transform;
			// The prefab is expected to carry a PlayRoomNut component.
			this.nutsPool.Add(nut.GetComponent<PlayRoomNut>());
			nut.SetActive(false);
		}
	}
}
