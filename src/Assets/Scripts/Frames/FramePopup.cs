/*
 * Text/image panel with a row of buttons that stays hidden until Pop is called. Pop assigns
 * callbacks to the buttons by position and shows the panel. A button without a callback draws as a
 * label. Clicking a button hides the panel, then runs its callback.
 */
using UnityEngine;
using System;

public class FramePopup : FrameTxtImg
{
	public delegate void Callback();
	
	[Serializable]
	public class FramePopupBtn
	{
		public string m_sText;
		public Rect m_Coords;
		public Rect m_PercentCoords;
		public GUIStyle m_Style;
		
		public Callback m_Callback;
	}
	
	public FramePopupBtn[] m_Buttons;
	
	public bool m_bLocalizeButtons = false;

	protected override void Start ()
	{
		base.Start();
		
		if(m_bUsePercentCoordinates)
			foreach(FramePopupBtn b in m_Buttons)
				b.m_Coords = ScreenPercentToCoordinates(b.m_PercentCoords, m_Coordinates);
		
		if(m_bLocalizeButtons)
		{
			foreach(FramePopupBtn b in m_Buttons)
				b.m_sText = Localization.Text(b.m_sText);
		}

		enabled = false;
	}
	
	protected override void InnerDraw ()
	{
		base.InnerDraw ();
		
		foreach(FramePopupBtn b in m_Buttons) 
		{
			if(b.m_Callback == null) 
			{
				GUI.Label(b.m_Coords, b.m_sText, b.m_Style);
			} 
			else if(GUI.Button(b.m_Coords, b.m_sText, b.m_Style))
			{
				// Hiding happens before the callback, so a callback that calls Pop again leaves
				// the popup visible.
				enabled = false;
				b.m_Callback();
				// Stops after the first click, so at most one callback runs per GUI pass.
				break;
			}
		}
	}
	
	public void SetBtnTexts(params string [] p_sTexts)
	{
		// p_sTexts must have at least as many entries as there are buttons.
		for(int n = 0; n < m_Buttons.Length; n++)
		{
			if(m_bLocalizeButtons)
				m_Buttons[n].m_sText = Localization.Text(p_sTexts[n]);
			else
				m_Buttons[n].m_sText = p_sTexts[n];
		}
	}
	
	public void Pop(params Callback[] p_Callbacks)
	{
		// Buttons beyond the supplied callbacks keep the callbacks from a previous Pop.
		for(int n = 0; n < p_Callbacks.Length; n++)
			m_Buttons[n].m_Callback = p_Callbacks[n];
		
		enabled = true;
	}
	
	public override Font FontUsed { 
		get
		{
			return base.FontUsed;
		} 
		
		set
		{
			base.FontUsed = value;
			foreach(FramePopupBtn b in m_Buttons) 
				b.m_Style.font = value;
		}	
	}
}
