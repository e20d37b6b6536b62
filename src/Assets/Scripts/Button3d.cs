/*
 * A clickable 3D object for InputWrapper: an input down raises OnClick with the button itself, the
 * other input events are ignored, and ListeningGroup wraps m_nListeningGroup.
 */
using UnityEngine;

public class Button3d : MonoBehaviour, InputWrapperListener
{
	public int m_nListeningGroup;
	
	public event EventWithoutParams OnClick;
	
	public void IwInputDown(InputWrapperEventArgs args)
	{
		// While the renderer is disabled, clicks are dropped, so hiding the button also disables
		// it.
		if(OnClick != null && renderer.enabled) OnClick(this);
	}
	
	public void IwInputMove(InputWrapperEventArgs args)
	{
	}
	
	public void IwInputUp(InputWrapperEventArgs args)
	{
	}
	
	public void IwInputStopped(InputWrapperEventArgs args)
	{
	}
	
	public int ListeningGroup
	{
		get
		{
			return m_nListeningGroup;
		}
		set
		{
			m_nListeningGroup = value;
		}
	}
}
