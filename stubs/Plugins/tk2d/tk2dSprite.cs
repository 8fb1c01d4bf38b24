// Stand-in for 2D Toolkit (sprite plug-in): sprite components; they keep their values and draw nothing.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public void Play()
	{
	}
}
