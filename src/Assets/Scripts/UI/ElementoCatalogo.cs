/*
 * Turns input-wrapper callbacks into events: down and move record the latest pointer position, a
 * move also stores its horizontal delta as the rotation, and down, move and up raise events
 * carrying this element.
 */
using UnityEngine;

public class ElementoCatalogo : TweenUser, InputWrapperListener
{
	public int m_nListeningGroup;
	private float m_nRotation;

	public Vector2 m_vLatestPerceivedInput;
	
	public event EventWithoutParams InputDown;
	public event EventWithoutParams InputUp;
	public event EventWithoutParams Rotated;
	
	public float Rotation{
		get{
			return m_nRotation;
		}
	}
	
	public void IwInputDown(InputWrapperEventArgs args)
	{
		m_vLatestPerceivedInput = args.PositionNew;
		InputDown (this);
	}
	
	public void IwInputMove(InputWrapperEventArgs args)
	{
		m_vLatestPerceivedInput = args.PositionNew;
		// Stores only the latest x delta, not a running total, so moves of 5 then -2 leave
		// Rotation at -2.
		m_nRotation = args.PositionDelta.x;
		Rotated (this);
	}
	
	public void IwInputStopped(InputWrapperEventArgs args)
	{
	}
	
	public void IwInputUp(InputWrapperEventArgs args)
	{
		InputUp (this);
	}
	
	public int ListeningGroup {
		get {
			return m_nListeningGroup;
		}
		set {
			m_nListeningGroup = value;
		}
	}
}
