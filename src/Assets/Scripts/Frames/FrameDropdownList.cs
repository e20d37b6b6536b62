/*
 * Button that shows the current choice and opens a scrollable list when clicked. The list is drawn
 * only by DrawDropdown, which InnerDraw does not call. Choosing an entry sets Selected, which
 * updates the button text and closes the list, then raises ChangedSelection with the index. Init
 * supplies the entries and a starting index.
 */
using UnityEngine;

public class FrameDropdownList : FrameBtn2State
{
	public string[] m_sValues;
 	public GUISkin m_DropdownSkin;

	public Rect m_DropdownCoords;
	
	private enum eDropdownState { Closed, Open }
	private eDropdownState m_DropdownState;
	
	private int m_nSelected = -1;
	
	private Vector2 m_vScrollPosition;
	
	public event EventAction<int> ChangedSelection;
	
	protected override void Start()
	{
		base.Start();
		// The list rect is converted against the full screen, not against any container the button
		// was given.
		if(m_bUsePercentCoordinates)    			
			m_DropdownCoords = ScreenPercentToCoordinates(m_DropdownCoords);
	}

	public void Init(params string[] p_sValues)
	{
		Init(0, p_sValues);
	}

	public void Init(int p_nStartingValue, params string[] p_sValues)
	{
		// An empty list is only logged; the following Selected assignment returns early because 0
		// is not below length 0.
		if(p_sValues.Length == 0)
			Debug.LogError("FrameDropdownList error: no voices.");
		
		m_sValues = p_sValues;
		
		Selected = p_nStartingValue;
	}
	
	protected override void MouseDown()
	{
		base.MouseDown();
		
		// The enum values 0 and 1 make 1 − state swap Closed and Open on each click.
		m_DropdownState = (eDropdownState)(1 - (int)m_DropdownState);
	}

	/// <summary>
	/// If no entry matches, the current selection and text are kept.
	/// </summary>
	public void SetText(string p_sText)
	{
		for(int n = 0; n < m_sValues.Length; n++)
			if(m_sValues[n] == p_sText)
			{
				Selected = n;
				break;
			}	
	}
	
	public bool Open
	{
		get
		{
			return m_DropdownState == eDropdownState.Open;
		}
		set
		{
			m_DropdownState = value ? eDropdownState.Open : eDropdownState.Closed;
		}
	}
	
	public int Selected
	{
		get
		{
			return m_nSelected;
		}
		set
		{
			if(m_sValues == null)
				return;
			
			if(value >= m_sValues.Length)
				return;

			// Reassigning the current index leaves the text untouched, but the list still closes.
			if(m_nSelected != value)
			{
				m_nSelected = value;
				m_Text = m_sValues[m_nSelected];
			}
			
			m_DropdownState = eDropdownState.Closed;
		}
	}
	
	public void DrawDropdown()
	{		
		if(m_DropdownState == eDropdownState.Open)
		{
			GUILayout.BeginArea(m_DropdownCoords, m_DropdownSkin.box);
			m_vScrollPosition = GUILayout.BeginScrollView(m_vScrollPosition);
			GUILayout.BeginVertical();

			for(int n = 0; n < m_sValues.Length; n++)
			{
				if(GUILayout.Button(m_sValues[n], m_DropdownSkin.button))
				{
					Selected = n;
					// The event fires on every pick, including re-picking the item that is already
					// selected.
					if(ChangedSelection != null) ChangedSelection(m_nSelected);
				}
			}
			
			GUILayout.EndVertical();
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
	}
}
