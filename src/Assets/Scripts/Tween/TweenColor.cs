/*
 * Reads and writes the target renderer's material color as four floats ordered r, g, b, a.
 */
using UnityEngine;

public class TweenColor : Tween
{
	protected override float[] Values
	{
		get
		{
			Color l_Color = m_Target.renderer.material.color;
			return new float[]{ l_Color.r, l_Color.g, l_Color.b, l_Color.a };
		}
		set
		{
			m_Target.renderer.material.color = new Color(value[0], value[1], value[2], value[3]);
		}
	}
}
