/*
 * Radio-style group of toggle buttons. Each member's click is routed to fbt_OnClick, which records
 * the clicked index in m_nValue, shows that button Disabled as the selected look and the others
 * Normal, then raises the group's own OnClick. Member buttons that use percent coordinates are
 * laid out inside the group's pixel rect.
 */
using UnityEngine;

public class FrameBtnToggleGroup : Frame
{
	public FrameBtnToggle[] m_Group;
	public int m_nValue = -1;
	
	public event FrameEvent OnClick;

	protected override void Start()
	{
		base.Start();
		
		for(int n = 0; n < m_Group.Length; n++)
		{
			m_Group[n].OnClick += fbt_OnClick;
			
			// The container is the group's already-resolved pixel rect, so member percentages are
			// relative to the group.
			if(m_Group[n].m_bUsePercentCoordinates)
				m_Group[n].SetContainer(m_Coordinates);
		}
	}
	
	protected void SetBtnStates()
	{
		for(int n = 0; n < m_Group.Length; n++)
		{
			if(m_nValue == n)
				m_Group[n].State = FrameBtn2State.eState.Disabled;
			else
				m_Group[n].State = FrameBtn2State.eState.Normal;
		}
	}
	
	private void fbt_OnClick(Frame sender)
	{
		// If the sender is not a member, m_nValue keeps its previous value before states are
		// reapplied.
		for(int n = 0; n < m_Group.Length; n++)
			if((FrameBtnToggle)sender == m_Group[n])
			{
				m_nValue = n;
				break;
			}
		
		SetBtnStates();
		
		if(OnClick != null) OnClick(this);
	}
	
	protected override void InnerDraw()
	{
		for(int n = 0; n < m_Group.Length; n++)
			m_Group[n].Draw();
	}
}
