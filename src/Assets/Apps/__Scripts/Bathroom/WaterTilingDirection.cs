/// <summary>
/// Two choices of water tiling axis: along X or along Y.
/// </summary>
public enum WaterTilingDirection
{
	TilingX,
	TilingY
}
