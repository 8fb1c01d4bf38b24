/*
 * Returns copies of vectors with chosen components replaced. Vectors are structs passed by value,
 * so the caller's vector is not changed.
 */
using UnityEngine;

public static class VectorHelper
{
	public static Vector3 ModifyX(Vector3 v, float x)
	{
		v.x = x;
		return v;
	}

	public static Vector2 ModifyX(Vector2 v, float x)
	{
		v.x = x;
		return v;
	}

	/// <summary>
	/// Declared as an extension method, unlike its overloads, so it can also be called as
	/// v.ModifyY(y).
	/// </summary>
	public static Vector3 ModifyY(this Vector3 v, float y)
	{
		v.y = y;
		return v;
	}

	public static Vector2 ModifyY(Vector2 v, float y)
	{
		v.y = y;
		return v;
	}

	public static Vector3 ModifyZ(Vector3 v, float z)
	{
		v.z = z;
		return v;
	}


	public static Vector3 ModifyXY(Vector3 v, float x, float y)
	{
		v.x = x;
		v.y = y;
		return v;
	}

	public static Vector2 ModifyXY(Vector2 v, float x, float y)
	{
		v.x = x;
		v.y = y;
		return v;
	}

	public static Vector3 ModifyXZ(Vector3 v, float x, float z)
	{
		v.x = x;
		v.z = z;
		return v;
	}

	public static Vector3 ModifyYZ(Vector3 v, float y, float z)
	{
		v.y = y;
		v.z = z;
		return v;
	}

	public static float DistanceInXYPlane(Vector3 a, Vector3 b)
	{
		// Example: (0,0,5) and (3,4,-2) are 5 apart once depth is ignored.
		a.z = 0;
		b.z = 0;
		return Vector3.Distance(a, b);
	}
}
