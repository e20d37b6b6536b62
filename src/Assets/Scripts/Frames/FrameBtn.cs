/*
 * Clickable frame that raises OnClick with itself as sender when GUI.Button reports a click, then
 * draws the optional highlight text over it.
 */
using UnityEngine;

public class FrameBtn : FrameTxtImg
{
	public string Tooltip = string.Empty;
	
	public event FrameEvent OnClick;
	
	protected virtual void MouseDown()
	{
		if(OnClick != null) OnClick(this);
	}
	
	protected override void InnerDraw()
	{
		if(GUI.Button(m_Coordinates, m_Text, m_Style))
		{
			MouseDown();
		}
		
		if(m_TextHasHighlight)
			GUI.Label(m_HighlightCoordinates, m_Text, m_StyleTextHighlight);
	}
}
