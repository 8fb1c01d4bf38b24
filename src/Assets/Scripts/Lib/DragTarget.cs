using UnityEngine;

public class DragTarget : MonoBehaviour {
	/// <summary>
	/// Other components read this flag; this class never uses it.
	/// </summary>
	public bool alignWhenOver = false;

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
}
