/*
 * Reads and writes the target frame's coordinate width and height as two floats, in that order.
 */
using UnityEngine;

public class TweenFrameSize : TweenFrame
{
	protected override float[] Values
	{
		get
		{
			return new float[]{ m_TargetFrame.m_Coordinates.width, m_TargetFrame.m_Coordinates.height };
		}
		set
		{
			m_TargetFrame.m_Coordinates.width = value[0];
			m_TargetFrame.m_Coordinates.height = value[1];
		}
	}
}
