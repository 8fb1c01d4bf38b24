using UnityEngine;

/// <summary>
/// Scrolls the main texture at rollingSpeed every frame, only while start is set.
/// </summary>
public class WaterFall : WaterAnimation {

    // Update is called once per frame
    void Update() {
        if (start) {
            RollingTexture("_MainTex", rollingSpeed);
        }
    }
}
