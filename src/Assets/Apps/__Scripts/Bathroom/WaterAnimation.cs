/*
 * Scrolls the main texture of this renderer's shared material every frame and, at a fixed
 * interval, jumps its offset by textureLength along one axis. Both effects run only while start is
 * true. Start sets the tiling and arms the interval countdown that TilingTexture then uses.
 */
using UnityEngine;

public class WaterAnimation : MonoBehaviour
{
    public bool				start				= true;
	public WaterTilingDirection	tilingDirection		= WaterTilingDirection.TilingY;
	public Vector2			tiling				= Vector2.one;
	public Vector2			rollingSpeed		= Vector2.zero;
	public float			textureLength		= 1.0f;
	public float			tilingIntervel;
	private float			accTimeTiling;

	protected void		Start()
	{
		renderer.sharedMaterial.SetTextureScale("_MainTex", tiling);
		// A negative value is the time left until the next jump. With a zero interval it starts at
		// zero, so the jump never fires.
		accTimeTiling = -tilingIntervel;
	}

    protected void		Update()
    {
        if(start)
		{
			RollingTexture("_MainTex", rollingSpeed);
			TilingTexture("_MainTex", textureLength);
		}
    }

	protected virtual void	RollingTexture(string texName, Vector2 speed)
	{
		Vector2 currentOffset = renderer.sharedMaterial.GetTextureOffset(texName);
		// Dropping the whole part keeps the offset in [0,1) so it cannot grow without bound, e.g.
		// 3.25 becomes 0.25.
		currentOffset.x -= Mathf.FloorToInt(currentOffset.x);
		currentOffset.y -= Mathf.FloorToInt(currentOffset.y);
		currentOffset += speed * Time.deltaTime;
		renderer.sharedMaterial.SetTextureOffset("_MainTex", currentOffset);
	}

	protected virtual void TilingTexture(string texName, float texLength)
	{
		if(accTimeTiling < 0.0f)
		{
			accTimeTiling += Time.deltaTime;
			if(accTimeTiling >= 0.0f)
			{
				// The interval is added to the overshoot instead of replacing it. With an interval
				// of 2 and an overshoot of 0.01, the next jump comes 1.99 s later.
				accTimeTiling += -tilingIntervel;
				Vector2 currentOffset = renderer.sharedMaterial.GetTextureOffset(texName);
				if(tilingDirection == WaterTilingDirection.TilingX)
				{
		   	    	currentOffset.x -= Mathf.FloorToInt(currentOffset.x);
		   	    	currentOffset.x += texLength;
				}
				else
				{
		   	    	currentOffset.y -= Mathf.FloorToInt(currentOffset.y);
		   	    	currentOffset.y += texLength;
				}
		   	    renderer.sharedMaterial.SetTextureOffset(texName, currentOffset);
			}
		}
	}
}
