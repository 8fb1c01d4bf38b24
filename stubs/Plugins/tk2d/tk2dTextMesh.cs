// Stand-in for 2D Toolkit (sprite plug-in): the single-font text mesh; keeps its text and draws nothing.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	public void Commit()
	{
	}
}
