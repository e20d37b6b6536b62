/*
 * Reads the target's world position as floats; writing takes the first three as x, y, z.
 */
using UnityEngine;

public class TweenPosition : Tween
{
	protected override float[] Values
	{
		get
		{
			return OverrideCommon.Vector_Float(m_Target.transform.position);
		}
		set
		{
			m_Target.transform.position = new Vector3(value[0], value[1], value[2]);
		}
	}
}
