/*
 * Places the object against one edge of a camera's view in world space. It moves only X for Left
 * or Right and only Y for Top or Bottom. The edge coordinate is shifted inward by the
 * BoxCollider's half size on that axis plus alignMargin. It runs in Awake when alignAutomaticly is
 * set, and AlignObject can also be called at any time.
 */
using UnityEngine;

public class ObjectAligner : MonoBehaviour
{
	private enum AlignType
	{
		Left, Right,
		Top, Bottom
	}

	#region Fields

	[SerializeField]
	private ObjectAligner.AlignType alignType;
	[SerializeField]
	private float alignMargin;
	[SerializeField]
	private Camera alignCamera;
	[SerializeField]
	private bool alignAutomaticly = true;

	#endregion


	#region Mono events

	private void Awake()
	{
		if (alignAutomaticly)
		{
			AlignObject();
		}
	}

	#endregion


	#region Implementation

	public void AlignObject()
	{
		bool isHorizontal = (alignType == ObjectAligner.AlignType.Left) || (alignType == ObjectAligner.AlignType.Right);

		float offset = GetOffset(isHorizontal);
		float position = GetBorderPosition(alignType, isHorizontal);

		int alignFactor = GetAlignFactor(alignType, isHorizontal);

		// Example: Right with a view edge at x 5, collider extents x 0.5 and margin 0.2 gives
		// offset 0.7 and factor -1, so 5 - 0.7 = 4.3.
		float alignedPosition = position + alignFactor * offset;

		SetAlignedPosition(alignedPosition, isHorizontal);
	}

	private void SetAlignedPosition(float alignedPosition, bool isHorizontal)
	{
		var myTransform = transform;

		Vector3 transformPosition = myTransform.position;

		if (isHorizontal)
		{
			transformPosition = VectorHelper.ModifyX(transformPosition, alignedPosition); 
		}
		else
		{
			transformPosition = VectorHelper.ModifyY(transformPosition, alignedPosition);
		}

		myTransform.position = transformPosition;
	}

	private float GetOffset(bool isHorizontal)
	{
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		// Without a BoxCollider, the offset is the margin alone.
		Vector3 boundsExtents = boxCollider != null ? boxCollider.bounds.extents : Vector3.zero;

		float offset = isHorizontal ? boundsExtents.x : boundsExtents.y;
		offset += alignMargin;

		return offset;
	}

	private int GetAlignFactor(ObjectAligner.AlignType alignType, bool isHorizontal)
	{
		int alignFactor = 1;

		if (isHorizontal)
		{
			// Positive moves inward from the low edge for Left and Bottom; negative moves inward
			// from the high edge.
			alignFactor = alignType == ObjectAligner.AlignType.Left ? 1 : -1;
		}
		else
		{
			alignFactor = alignType == ObjectAligner.AlignType.Bottom ? 1 : -1;
		}

		return alignFactor;
	}

	private float GetBorderPosition(ObjectAligner.AlignType alignType, bool isHorizontal)
	{
		float position = 0;

		// Viewport corners (0,0) and (1,1) give the view's left-bottom and right-top world points.
		Vector3 viewportLeftBottom = alignCamera.ViewportToWorldPoint(Vector2.zero);
		Vector3 viewportRightTop = alignCamera.ViewportToWorldPoint(Vector2.one);

		if (isHorizontal)
		{
			position = alignType == ObjectAligner.AlignType.Left ? viewportLeftBottom.x : viewportRightTop.x;
		}
		else
		{
			position = alignType == ObjectAligner.AlignType.Bottom ? viewportLeftBottom.y : viewportRightTop.y;
		}

		return position;
	}

	#endregion
}
