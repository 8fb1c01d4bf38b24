using System.Collections;
using UnityEngine;

namespace LorleMex
{
	// A picture downloaded from an address and shown on this GameObject's renderer.
	public class CsLoadableImage : MonoBehaviour
	{
		public delegate void CsLoadableImageHandler(CsLoadableImage loadableImage);

		public event CsLoadableImageHandler OnImageLoaded;

		// No address (the promotion data has none yet): nothing to load.
		public void LoadImage(string imageUrl)
		{
			if (!string.IsNullOrEmpty(imageUrl))
			{
				StartCoroutine(DownloadImage(imageUrl));
			}
		}

		private IEnumerator DownloadImage(string imageUrl)
		{
			WWW www = new WWW(imageUrl);
			yield return www;

			if (www.error == null)
			{
				// The 32x32 size is only a starting size, because LoadImageIntoTexture resizes the
				// texture to the downloaded image.
				Texture2D texture = new Texture2D(32, 32, TextureFormat.ARGB32, false);
				www.LoadImageIntoTexture(texture);
				renderer.material.mainTexture = texture;

				// Listeners hear only about successful loads; a failed download is logged and
				// raises nothing.
				if (OnImageLoaded != null)
				{
					OnImageLoaded(this);
				}
			}
			else
			{
				CsLogger.Log("CrossPromotion -> Unable to load image " + imageUrl + ": " + www.error);
			}
			// This runs on both paths, after the texture has been read.
			www.Dispose();
		}
	}
}
