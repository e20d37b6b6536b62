/*
 * Reads and writes the x and y of the target frame's coordinates as two floats.
 */
using UnityEngine;

public class TweenFramePosition : TweenFrame
{
	protected override float[] Values
	{
		get
		{
			return new float[]{ m_TargetFrame.m_Coordinates.x, m_TargetFrame.m_Coordinates.y };
		}
		set
		{
			m_TargetFrame.m_Coordinates.x = value[0];
			m_TargetFrame.m_Coordinates.y = value[1];
		}
	}
}
