/*
 * Editable text frame that draws either a masked password field or a plain text field, capped at
 * MaxLenght characters, and writes edits back into m_Text.
 */
using UnityEngine;

public class FrameInput : FrameTxtImg
{
	public bool IsPassword;
	public char MaskChar = '*';
		
	public int MaxLenght = 50;
	
	protected override void InnerDraw()
	{
		if(IsPassword)
			m_Text = GUI.PasswordField(m_Coordinates, m_Text, MaskChar, MaxLenght, m_Style);
		else
		{
			m_Text = GUI.TextField(m_Coordinates, m_Text, MaxLenght, m_Style);
		}
		
	}

	
}
