/*
 * Builds a flat quad whose world size matches its material's main texture, at a pixel scale
 * derived from an orthographic camera height and a screen height. Update rebuilds the mesh through
 * Resize whenever the texture size changes. A change to the color field also forces that rebuild,
 * so the vertex colors follow it. Start first builds a zero-size quad and then runs Update at
 * once; the component also runs in edit mode.
 */
using UnityEngine;

[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof (MeshRenderer))]
[ExecuteInEditMode]
public class TexturePlane : MonoBehaviour {
    public float orthoCameraHeight = 1;
    public int screenHeight = 768;
    public Color color = Color.white;

    /// <summary>
    /// Zero until Update first sees a texture; GetPixelSize returns this value.
    /// </summary>
    private float pixelSize;

    private Color prevColor;
    private Vector2 prevTextureSize;
    private Mesh planeMesh;

        void Start() {
            Resize(0, 0);
            UpdateNow();
        }

		public float GetPixelSize() {
			return pixelSize;
		}

        void Update() {
            if(prevColor != color) {
                prevColor = color;
                // Zeroing the cached size makes the size check below differ, so Resize runs again
                // with the new color.
                prevTextureSize = Vector2.zero;
            }
            if(renderer.sharedMaterial == null) {
                  return;
            }
            Texture texture = renderer.sharedMaterial.mainTexture;
            if(texture == null) {
                  return;
            }
            Vector2 textureSize = new Vector2(texture.width, texture.height);
            if(textureSize != prevTextureSize) {
                prevTextureSize = textureSize;
                // Example: a height of 1 over 768 gives about 0.0013, doubled to about 0.0026; a
                // 256-pixel-wide texture then spans about 0.67 units.
                pixelSize = orthoCameraHeight / screenHeight;
                pixelSize *= 2; // Smallify
                Debug.Log("resize");
                float worldWidth = texture.width * pixelSize;
                float worldHeight = texture.height * pixelSize;
                Resize(worldWidth, worldHeight);
            }
        }
        void Resize(float worldWidth, float worldHeight) {
        // Create Mesh
        if(planeMesh != null) {
            // Frees the previous quad before a new one replaces it; DestroyImmediate also works in
            // edit mode.
            DestroyImmediate(planeMesh);
        }
        Mesh mesh = new Mesh();
        planeMesh = mesh;
        Vector3[] vs = new Vector3[4];
        // The pivot is the lower-left corner, and the quad extends toward +x and +y.
        vs[0] = new Vector3(0, 0, 0);
        vs[1] = new Vector3(worldWidth, 0, 0);
        vs[2] = new Vector3(worldWidth, worldHeight, 0);
        vs[3] = new Vector3(0, worldHeight, 0);        
        Color[] colors = new Color[4];
        colors[0] = color;
        colors[1] = color;
        colors[2] = color;
        colors[3] = color;
        int[] ts = new int[6];
        // Both triangles wind clockwise when seen from negative z, so the quad faces a camera
        // looking along +z.
        ts[0] = 2;
        ts[1] = 1;
        ts[2] = 0;
        ts[3] = 3;
        ts[4] = 2;
        ts[5] = 0;
        Vector2[] uv = new Vector2[4];
        // The UVs cover the whole texture exactly once.
        uv[0] = new Vector2(0,0);
        uv[1] = new Vector2(1,0);
        uv[2] = new Vector2(1,1);
        uv[3] = new Vector2(0,1);
        mesh.vertices = vs;
        mesh.colors = colors;
        mesh.triangles = ts;
        mesh.uv = uv;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        GetComponent<MeshFilter>().mesh = mesh;

        // Reset material
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<MeshRenderer>().enabled = true;
    }

		public void UpdateNow() {
			this.Update();
		}
}
