/*
 * Stateless helpers for resizing Rect values and converting rects and vectors into Vector2 values
 * or plain float arrays.
 */
using UnityEngine;

public static class OverrideCommon 
{
	public static Rect Rect_Inflate(Rect p_In,float p_nMult)
	{
			// Scales the rect about its centre, so a 0,0,100,50 rect with 0.5 becomes
			// 25,12.5,50,25.
			return new Rect(p_In.x+p_In.width*(1-p_nMult)/2,p_In.y+p_In.height*(1-p_nMult)/2,p_In.width*p_nMult,p_In.height*p_nMult);
	}
	
	public static Vector2 Rect_Vector_Size(Rect p_In)
	{
			return new Vector2(p_In.width,p_In.height);
	}
	
	public static Vector2 Rect_Vector_Position(Rect p_In)
	{
			return new Vector2(p_In.x,p_In.y);
	}
	
	/// <summary>
	/// The overloads return arrays of 2, 3 or 4 components in x, y, z, w order.
	/// </summary>
	public static float[] Vector_Float(Vector2 p_vIn)
	{
		float[] vOut = new float[2];
		vOut[0] = p_vIn.x;
		vOut[1] = p_vIn.y;
		return (vOut);
	}
			
	public static float[] Vector_Float(Vector3 p_vIn)
	{
		float[] vOut = new float[3];
		vOut[0] = p_vIn.x;
		vOut[1] = p_vIn.y;
		vOut[2] = p_vIn.z;
		return (vOut);
	}
	public static float[] Vector_Float(Vector4 p_vIn)
	{
		float[] vOut = new float[4];
		vOut[0] = p_vIn.x;
		vOut[1] = p_vIn.y;
		vOut[2] = p_vIn.z;
		vOut[3] = p_vIn.w;
		return (vOut);
	}
	

}
