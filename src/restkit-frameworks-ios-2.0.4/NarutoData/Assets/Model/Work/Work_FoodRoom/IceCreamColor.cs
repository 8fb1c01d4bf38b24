/*
 * Plain data pairing a color with a start UV value defaulting to zero.
 */
using UnityEngine;
public class IceCreamColor {
	public float startUV=0;
	public Color usedColor;
}
