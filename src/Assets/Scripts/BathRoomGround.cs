/*
 * Tells a BathRoomToy when it hits the ground, checking the hit collider's object and then its
 * parent, so toys with child colliders count.
 */
using UnityEngine;

public class BathRoomGround : MonoBehaviour {
	

	private void OnCollisionEnter(Collision col){
		BathRoomToy toy = col.collider.gameObject.GetComponent<BathRoomToy> ();
		if (toy == null && col.collider.transform.parent != null) {
			toy = col.collider.transform.parent.gameObject.GetComponent<BathRoomToy>();
		}
		if (toy != null) {
			// 玩具下落时碰撞到地面的时候，调用玩具蹦跳效果，这个会检测是否需要响应，如果是收集玩具就会忽略
			toy.CollideWithGround();
		}
	}
}
