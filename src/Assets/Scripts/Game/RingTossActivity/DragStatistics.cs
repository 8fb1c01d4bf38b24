/*
 * Keeps a sliding window of samples, each a velocity with its frame time, and returns their
 * time-weighted average velocity.
 */
using System.Collections.Generic;
using UnityEngine;

// Average velocity of a drag over its last maxTime seconds.
public class DragStatistics {
    private float maxTime;
    private List<Vector3> velocities = new List<Vector3>();
    private List<float> times = new List<float>();
    private float totalTime;

    public DragStatistics(float maxTime) {
        this.maxTime = maxTime;
    }

    public void Reset() {
        velocities.Clear();
        times.Clear();
        totalTime = 0f;
    }

    public void Record(Vector3 velocity, float deltaTime) {
        velocities.Add(velocity);
        times.Add(deltaTime);
        totalTime += deltaTime;
        // Drops the oldest samples while the window is longer than maxTime but always keeps at
        // least one, so a single long frame still counts.
        while (totalTime > maxTime && times.Count > 1) {
            totalTime -= times[0];
            velocities.RemoveAt(0);
            times.RemoveAt(0);
        }
    }

    public Vector3 GetResult() {
        Vector3 result = Vector3.zero;
        if (totalTime > 0f) {
            for (int i = 0; i < velocities.Count; i++) {
                // Example: 2 for 0.1 s and 4 for 0.3 s give (0.2 + 1.2) / 0.4 = 3.5.
                result += velocities[i] * times[i];
            }
            result /= totalTime;
        }
        return result;
    }
}
