using UnityEngine;

public class PlayRoomMouseChasingTarget : MonoBehaviour {
    // Path of mouse
    [SerializeField] private LeanTweenPath[] randomPaths;

    // Origin position
    private Vector3 originalPosition;

    // Start running
    public void StartRunning() {
        // Running always starts from the position recorded in Awake.
        transform.position = originalPosition;
    }

    void Awake () {
        originalPosition = transform.position;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
