using UnityEngine;

namespace LorleMex
{
	// Shows an SDK text (snippet) in the TextMesh on its GameObject.
	[RequireComponent(typeof(TextMesh))]
	public class CsLanguageSnippet : MonoBehaviour
	{
		public void SetSnippet(string snippetId)
		{
			GetComponent<TextMesh>().text = CsLanguageManager.GetManager().GetSnippet(snippetId, false);
		}
	}
}
