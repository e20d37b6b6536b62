/*
 * Reads and writes the target frame's background color as four floats ordered r, g, b, a.
 */
using UnityEngine;

public class TweenFrameColor : TweenFrame
{
	protected override float[] Values
	{
		get
		{
			Color l_Color = m_TargetFrame.BackgroundColor;
			return new float[]{ l_Color.r, l_Color.g, l_Color.b, l_Color.a };
		}
		set
		{
			m_TargetFrame.BackgroundColor = new Color(value[0], value[1], value[2], value[3]);
		}
	}
}
