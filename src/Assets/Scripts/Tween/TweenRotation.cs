/*
 * Reads the target's Euler angles as floats; writing takes the first three as x, y, z in degrees.
 */
using UnityEngine;

public class TweenRotation : Tween
{
	protected override float[] Values
	{
		get
		{
			return OverrideCommon.Vector_Float(m_Target.transform.eulerAngles);
		}
		set
		{
			m_Target.transform.eulerAngles = new Vector3(value[0], value[1], value[2]);
		}
	}
}
