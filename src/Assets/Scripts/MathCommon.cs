/*
 * Component-wise multiplication of 2D and 3D vectors, for example (2,3) by (4,5) gives (8,15).
 */
using UnityEngine;

public static class MathCommon 
{
	public static Vector2 LinearProduct(Vector2 p_v1, Vector2 p_v2)
	{
			return new Vector2(p_v1.x*p_v2.x, p_v1.y*p_v2.y);
	}
	
	public static Vector3 LinearProduct(Vector3 p_v1, Vector3 p_v2)
	{
			return new Vector3(p_v1.x*p_v2.x, p_v1.y*p_v2.y, p_v1.z*p_v2.z);
	}
}
