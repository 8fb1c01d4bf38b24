// The host's part: the Android build's first scene (scenes.md §8): the OBB check with its message.
using UnityEngine;

namespace Player
{
	public static class OBBDownloader
	{
		public static void Build()
		{
			Kit.Obj("Camera", null, new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
			GameObject snippet = Kit.Obj("Snippet");
			Kit.Blank(snippet);
			GameObject obb = Kit.Obj("OBB");
			obb.AddComponent<OBBDownloaderResources>();
			Kit.Add<OBBDownloaderScene>(obb, "obbSnippet", snippet.AddComponent<LorleMex.CsLanguageSnippet>(), "obbDownloader", obb.AddComponent<global::OBBDownloader>());
		}
	}
}
