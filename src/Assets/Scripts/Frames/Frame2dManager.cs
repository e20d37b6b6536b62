/*
 * Holds a set of frames and draws them each OnGUI at GUI depth m_nZOrder. During Awake it computes
 * a centred rect with the DesiredRatio aspect and passes it to every frame, so their Start methods
 * lay out inside it. The Draw property turns the whole set on or off, loading textures before
 * showing it and releasing them when hiding it.
 */
using UnityEngine;

public class Frame2dManager : MonoBehaviour
{	
	public Frame[] m_Frames;
	public int m_nZOrder = 10;
	public float DesiredRatio = 2.0f / 3.0f;
	public enum MainFrameSons { Btn2 = 2, Btn3 = 3, Btn4 = 4 }
	
	protected virtual void Awake()
	{
		SetContainer();
	}
	
	/// <summary>
	/// p_nFrame indexes m_Frames; a delegate is attached only when that entry is a button, and any
	/// other type is ignored.
	/// </summary>
	public virtual void MapBtnEvent(int p_nFrame, FrameEvent p_Delegate)
	{
		if(m_Frames[p_nFrame] is FrameBtn)
			((FrameBtn)m_Frames[p_nFrame]).OnClick += p_Delegate;
	}
	
	public virtual bool Draw
	{
		get
		{
			return enabled;
		}
		set
		{
			// Textures are loaded before enabling, so the first OnGUI after showing already has
			// its backgrounds.
			if(value) MemoryUse();
			else MemoryFree();
			
			enabled = value;
		}
	}
	
	protected virtual void OnGUI()
	{
		GUI.depth = m_nZOrder;
		foreach(Frame s in m_Frames)
		{
			if(s != null)
				s.Draw();
		}
	}
	
	public void MemoryUse()
	{
		foreach(Frame s in m_Frames)
		{
			if(s is FrameTxtImg)
				((FrameTxtImg)s).MemoryUse();
		}	
	}

	public void MemoryFree()
	{
		foreach(Frame s in m_Frames)
		{
			if(s is FrameTxtImg)
				((FrameTxtImg)s).MemoryFree();
		}	
	
	}
	
	public void SetContainer()
	{
		// A zero DesiredRatio, or a screen that already matches it, leaves frames mapped to the
		// full screen.
		if(DesiredRatio == 0) return;
		
		float nRatio = (float)Screen.width / (float)Screen.height;
		
		if(nRatio == DesiredRatio)
			return;
		
		// Only the axis that is too long is trimmed. Example: a 1280x800 screen (ratio 1.6) with
		// DesiredRatio 2/3 gives a trimmed width of about 746.7, a container x of about 373.3, and
		// a container width of about 533.3, which is 800 × 2/3.
		float nContainerWidth = nRatio < DesiredRatio ? 0 : Screen.width * (1 - DesiredRatio / nRatio);
		float nContainerHeight = nRatio > DesiredRatio ? 0 : Screen.height * (1 - nRatio / DesiredRatio);
		
		Rect p_Container = new Rect(nContainerWidth / 2.0f, nContainerHeight / 2.0f, Screen.width - nContainerWidth, Screen.height - nContainerHeight);

		foreach(Frame frm in m_Frames)
			frm.SetContainer(p_Container);	
	}
	
	
}
