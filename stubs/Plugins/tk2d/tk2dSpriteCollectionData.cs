// Stand-in for 2D Toolkit (sprite plug-in): a sprite collection's data (atlas materials and textures), read by tk2dTextureLoader.
using UnityEngine;

public class tk2dSpriteCollectionData
{
	public string name = "";
	public string spriteCollectionName = "";
	public Material[] materials = new Material[0];
	public Texture[] textures = new Texture[0];
}
