using UnityEngine;
using System.Collections.Generic;

public class PlayRoomMouseRunningRandomPosition : MonoBehaviour {
    // Sequence of positions
    [SerializeField] private Transform[] moveSequence;

    // Children in the positions node
    private Transform[] children;
    // Index list of available points
    private List<int> availableIndexes;
    // Position index in the move sequence
    private int currentSequenceIndex;

    void Awake () {
        availableIndexes = new List<int>();
		// GetComponentsInChildren includes this node itself, which is skipped when the indexes are
		// built.
		children = transform.GetComponentsInChildren<Transform>();
        InitAvailableIndexes();
	}

    // Get position
    public Vector3 GetRandomPosition() {
        // Draws without replacement. Callers should check PointsRunOut first, because an empty
        // list gives an out-of-range index.
        int rdIndex = Random.Range(0, availableIndexes.Count);
        Vector3 position = children[availableIndexes[rdIndex]].position;
        // Remove from list
        availableIndexes.RemoveAt(rdIndex);
        return position;
    }

    // Get position from sequence.
    public Vector3 GetSequencePosition() {
        Vector3 position = moveSequence[currentSequenceIndex].position;

        // Increment sequence index
        currentSequenceIndex ++;
        // The sequence wraps around. With four points the order is 0, 1, 2, 3, 0.
        if (currentSequenceIndex >= moveSequence.Length) {
            currentSequenceIndex = 0;
        }

        return position;
    }

    // Reset sequence path
    public void ResetSequence() {
        currentSequenceIndex = 0;
    }

    // Reset
    public void Reset() {
        // Refills every child point, undoing earlier draws and CleanPoints.
        InitAvailableIndexes();
    }

    // Clean position list
    public void CleanPoints() {
        availableIndexes.Clear(); 
    }

    // Check whether points has been run out
    public bool PointsRunOut() {
        return (availableIndexes.Count == 0);
    }

    #region private method
    // Init indexes
    void InitAvailableIndexes() {
        availableIndexes.Clear();
        for (int i = 0;i < children.Length;i ++) {
            if (children[i] != transform) {
                availableIndexes.Add(i);
            }
        }
    }
    #endregion private method
}
