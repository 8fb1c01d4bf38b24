/*
 * Component with empty Start and Update; it holds no state.
 */
using UnityEngine;

public class RoomCamera : MonoBehaviour {



		
	private void Start () {

	}

	private void Update () {
	
	}

	
}
