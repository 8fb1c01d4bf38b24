using UnityEngine;

// The old promotion scene's newsletter button: shows the text the promotion data gives ("newstext").
public class SubscribeButton : MonoBehaviour
{
	public void SetText(string text)
	{
		foreach (tk2dMultiFontTextMesh textMesh in GetComponentsInChildren<tk2dMultiFontTextMesh>())
		{
			textMesh.text = text;
			textMesh.Commit();
		}
	}
}
