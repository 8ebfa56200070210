using UnityEngine;

/// <summary>
/// Copies of a vector with one axis changed, e.g. pos.SetY(y).SetZ(z).
/// </summary>
public static class Vector3Ext
{
	public static Vector3 SetX(this Vector3 v, float x)
	{
		v.x = x;
		return v;
	}

	public static Vector3 SetY(this Vector3 v, float y)
	{
		v.y = y;
		return v;
	}

	public static Vector3 SetZ(this Vector3 v, float z)
	{
		v.z = z;
		return v;
	}
}
