/*
 * Button with a Normal state and a Disabled state. In the Disabled state it draws as a plain label
 * in m_StyleDisabled and cannot be clicked. The State setter picks the active style from an array
 * indexed by the enum value. That array is built lazily, holding a copy of the starting m_Style as
 * the normal look.
 */
using UnityEngine;

public class FrameBtn2State : FrameBtn
{
	public enum eState { Disabled, Normal }
	public eState m_State = eState.Normal;
	
	public GUIStyle m_StyleDisabled;
	
	protected GUIStyle m_StyleNormal;
	
	/// <summary>
	/// The order must match eState: index 0 is Disabled and index 1 is Normal.
	/// </summary>
	private GUIStyle[] m_Styles;
	
	public eState State
	{
		get  { return m_State; }
		set
		{
			m_State = value;
			
			// Styles are built on demand because State can be set, for example by a toggle group,
			// before Start has run.
			if(m_StyleNormal == null)
				InitStyles();
			
			m_Style = m_Styles[(int)m_State];
		}
	}
	
	protected override void Start()
	{
		base.Start();
		
		State = m_State;
	}
	
	protected void InitStyles()
	{
		// The normal style is a copy of m_Style as it is at first use. Textures loaded later by
		// MemoryUse go into this copy, and it uses the unlocalized resource paths.
		m_StyleNormal = new GUIStyle(m_Style);
		m_Styles = new GUIStyle[2] { m_StyleDisabled, m_StyleNormal };
	}
	
	protected override void InnerDraw()
	{
		if(m_State == eState.Disabled)
		{
			GUI.Label(m_Coordinates, m_Text, m_Style);
			if(m_TextHasHighlight)
				GUI.Label(m_HighlightCoordinates, m_Text, m_StyleTextHighlight);	
				
			return;
		}	
		
		base.InnerDraw();
	}

	public override void MemoryUse()
	{
		if(m_StyleNormal == null)
			InitStyles();
		
		if(m_sTexture != string.Empty)
			m_StyleNormal.normal.background = (Texture2D)Resources.Load(m_sTexture);

		if(m_sTextureActive != string.Empty)
			m_StyleNormal.active.background = (Texture2D)Resources.Load(m_sTextureActive);
	}

	public override void MemoryFree()
	{
		if(m_StyleNormal == null)
			InitStyles();
		
		if(m_sTexture != string.Empty)
			m_StyleNormal.normal.background = null;
		
		if(m_sTextureActive != string.Empty)
			m_StyleNormal.active.background = null;
	}
	
	public override Font FontUsed { 
		get
		{
			return base.FontUsed;
		} 
		
		set
		{
			base.FontUsed = value;
			// The disabled style receives the font as well, so switching state does not change the
			// typeface.
			m_StyleDisabled.font = value;
		}	
	}
	
}
