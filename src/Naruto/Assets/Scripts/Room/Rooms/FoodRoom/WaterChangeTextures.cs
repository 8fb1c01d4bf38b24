/*
 * Flip-book water animation that, while start is set, swaps the shared material's main texture
 * through textures at a fixed interval, wrapping to the first.
 */
using UnityEngine;

public class WaterChangeTextures : WaterAnimation {
    public Texture2D[] textures;
    
    private int curTextureIndex;
    private float accTimeChangingTexture;
    public float changeTextureIntervel = 0.1f;
    
    // Use this for initialization
    void Start() {
        // Starting one interval below zero delays the first swap by one interval.
        accTimeChangingTexture = -changeTextureIntervel;
    }
    
    // Update is called once per frame
    void Update() {
        if (start) {

            accTimeChangingTexture += Time.deltaTime;
            
            if (accTimeChangingTexture >= 0.0f) {
                // At most one swap per frame; leftover time stays positive, so a slow frame
                // catches up later.
                accTimeChangingTexture += -changeTextureIntervel;
                
                if (textures.Length > 0) {
                    renderer.sharedMaterial.SetTexture("_MainTex", textures[curTextureIndex]);
                    curTextureIndex ++;
                    if (curTextureIndex >= textures.Length) {
                        curTextureIndex = 0;
                    }
                }
            }
        }
    }
}
