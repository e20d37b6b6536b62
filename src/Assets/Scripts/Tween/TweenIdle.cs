/*
 * Has no values: reading gives an empty array and writing is ignored.
 */
using UnityEngine;

public class TweenIdle : Tween
{
	protected override float[] Values
	{
		get
		{
			return new float[0];
		}
		set
		{
		}
	}
}
