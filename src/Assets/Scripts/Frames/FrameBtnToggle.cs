using UnityEngine;

// Un bottone toggle per on/off senza rilassamento solo normal e disabled
// Si può spegnere da solo oppure no se booleano falso

public class FrameBtnToggle : FrameBtn2State
{
	public bool m_bSelfTurnOff = true;
	
	protected override void MouseDown()
	{
		if(State == eState.Normal)
			State = eState.Disabled;
		else
			State = eState.Normal;

		base.MouseDown();
	}

	protected override void InnerDraw()
	{
		// With m_bSelfTurnOff false, a disabled toggle is drawn as a label and clicking cannot
		// turn it back on.
		if(m_State == eState.Disabled && m_bSelfTurnOff)
		{	
			if(GUI.Button(m_Coordinates, m_Text, m_Style))
				MouseDown();

			if(m_TextHasHighlight)
				GUI.Label(m_HighlightCoordinates, m_Text, m_StyleTextHighlight);
			
			return;
		}
		
		base.InnerDraw();
	}
}
