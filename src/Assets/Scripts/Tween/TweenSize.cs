/*
 * Reads the target's local scale as floats; writing takes the first three as x, y, z.
 */
using UnityEngine;

public class TweenSize : Tween
{
	protected override float[] Values
	{
		get
		{
			return OverrideCommon.Vector_Float(m_Target.transform.localScale);
		}
		set
		{
			m_Target.transform.localScale = new Vector3(value[0], value[1], value[2]);
		}
	}
}
