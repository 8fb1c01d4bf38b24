// Stand-in for 2D Toolkit (sprite plug-in): font data holders read by tk2dMultiFontTextMesh.
using System.Collections.Generic;
using UnityEngine;

public class tk2dFontChar
{
	public Vector3 p0;
	public Vector3 p1;
	public Vector2 uv0;
	public Vector2 uv1;
	public bool flipped;
	public float advance;
}

public class tk2dFontData
{
	public int version = 1;
	public float lineHeight;
	public bool useDictionary;
	public tk2dFontChar[] chars = new tk2dFontChar[0];
	public Dictionary<int, tk2dFontChar> charDict;
	public Material material;
	public float invOrthoSize = 1f;
	public float halfTargetHeight = 1f;

	// Builds charDict (char code -> glyph) from chars when it is not set.
	public void InitDictionary()
	{
		if (charDict != null)
		{
			return;
		}
		charDict = new Dictionary<int, tk2dFontChar>();
		for (int i = 0; i < chars.Length; i++)
		{
			if (chars[i] != null)
			{
				charDict[i] = chars[i];
			}
		}
	}
}
