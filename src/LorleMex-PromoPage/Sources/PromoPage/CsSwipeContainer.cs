using UnityEngine;

namespace LorleMex
{
	// The promo page's swipe area: the game's PromotionSwipeContainer (drags its child "contentcontainer"),
	// which also lines the content up with its own edge and tells whether the finger is swiping.
	public class CsSwipeContainer : PromotionSwipeContainer
	{
		/// <summary>
		/// Vertical content gets its top aligned with the container's top; horizontal content gets
		/// its left edge aligned with the container's left edge.
		/// </summary>
		public void AlignContent()
		{
			// Needs a child named contentcontainer with a collider; without one, Find gives null
			// and the next line throws.
			Transform content = transform.Find("contentcontainer");
			Bounds bounds = collider.bounds;
			Bounds contentBounds = content.collider.bounds;
			if (isVertical)
			{
				content.position += new Vector3(0, bounds.max.y - contentBounds.max.y, 0);
			}
			else
			{
				content.position += new Vector3(bounds.min.x - contentBounds.min.x, 0, 0);
			}
		}

		// A touch that moved far enough to drag the content is a swipe, not a tap on a title.
		public bool IsSwipeLong()
		{
			return IsSwiping();
		}
	}
}
