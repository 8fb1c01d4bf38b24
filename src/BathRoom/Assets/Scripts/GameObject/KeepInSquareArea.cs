using UnityEngine;

// Keeps the object inside the box spanned by two corners (each axis clamped), after Update and in FixedUpdate.
public class KeepInSquareArea : MonoBehaviour
{
	[SerializeField]
	private Transform areaCorner1;
	[SerializeField]
	private Transform areaCorner2;

	private void LateUpdate()
	{
		KeepInArea();
	}

	private void FixedUpdate()
	{
		KeepInArea();
	}

	private void KeepInArea()
	{
		Vector3 min = Vector3.Min(areaCorner1.position, areaCorner2.position);
		Vector3 max = Vector3.Max(areaCorner1.position, areaCorner2.position);
		Vector3 position = transform.position;
		position.x = Mathf.Clamp(position.x, min.x, max.x);
		position.y = Mathf.Clamp(position.y, min.y, max.y);
		position.z = Mathf.Clamp(position.z, min.z, max.z);
		transform.position = position;
	}
}
