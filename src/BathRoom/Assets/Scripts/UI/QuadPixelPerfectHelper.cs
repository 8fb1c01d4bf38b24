/*
 * Scales the object's X and Y so its main texture, with the material's tiling, spans one screen
 * pixel per texel. The Z scale is kept. It uses overrideCamera when set, and Camera.main
 * otherwise.
 */
using UnityEngine;

public class QuadPixelPerfectHelper : MonoBehaviour
{
	public Camera overrideCamera;


	#region Implementation

	public void MakePixelPerfect()
	{
		Vector2 pixelWorldSize = CalculatePixelWorldSize();

		Material material = renderer.sharedMaterial;
		Texture mainTexture = material.mainTexture;
		Vector2 mainTextureScale = material.mainTextureScale;

		// Example: 10 world units across 1000 pixels gives 0.01 per pixel, so a 256-wide texture
		// at tiling 1 gets xScale 2.56.
		float xScale = pixelWorldSize.x * mainTexture.width * mainTextureScale.x;
		float yScale = pixelWorldSize.y * mainTexture.height * mainTextureScale.y;

		ModifyScale(xScale, yScale);
	}

	private Camera GetCamera()
	{
		Camera cameraToUse = overrideCamera != null ? overrideCamera : Camera.main;
		return cameraToUse;
	}

	private void ModifyScale(float xScale, float yScale)
	{
		Vector3 newScale = new Vector3(xScale, yScale, transform.localScale.z);
		transform.localScale = newScale;
	}

	private Vector2 CalculatePixelWorldSize()
	{
		Camera cameraToUse = GetCamera();
		Vector3 viewportLeftBottom = cameraToUse.ViewportToWorldPoint(Vector3.zero);
		Vector3 viewportRightTop = cameraToUse.ViewportToWorldPoint(Vector3.one);
		float worldWidth = Mathf.Abs(viewportLeftBottom.x - viewportRightTop.x);
		float worldHeight = Mathf.Abs(viewportLeftBottom.y - viewportRightTop.y);
		
		// World size of one screen pixel, found by dividing the view's world width and height by
		// its pixel width and height.
		float pixelWorldWidth = worldWidth / cameraToUse.pixelWidth;
		float pixelWorldHeight = worldHeight / cameraToUse.pixelHeight;

		return new Vector2(pixelWorldWidth, pixelWorldHeight);
	}

	#endregion
}
