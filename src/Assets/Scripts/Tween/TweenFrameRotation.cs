/*
 * Exposes the target frame's rotation as a single-element float array.
 */
using UnityEngine;

public class TweenFrameRotation : TweenFrame
{
	protected override float[] Values
	{
		get
		{
			return new float[]{ m_TargetFrame.m_nRotation };
		}
		set
		{
			m_TargetFrame.m_nRotation = value[0];
		}
	}
}
