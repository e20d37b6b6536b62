/*
 * A 3D dialog: Show fills the text meshes and activates the object, and clicking any button
 * reports that button's index through OnClick, then hides the object again.
 */
using UnityEngine;

public class MessageBox3d : MonoBehaviour {
	public Button3d[] m_Btns;
	public TextMesh[]   m_Texts;
	public event EventAction<int> OnClick;

	void Start () 
	{
		foreach(Button3d o in m_Btns)
		{
			o.OnClick += Handle_Button;	
		}
	}
	
	public int ListeningGroup{
		set {
			foreach(Button3d o in m_Btns)
			{
				 o.ListeningGroup = value;	
			}
		}
		get {
			// Reads only the first button, relying on the setter having given all buttons the same
			// group; m_Btns must not be empty.
			return(m_Btns[0].ListeningGroup);
		}
	}
	
	public void TextColors(params Color[] p_Colors)
	{
		for(int i=0;i<p_Colors.Length;i++)
		{
			if(m_Texts.Length>i)
			{	
				m_Texts[i].renderer.material.color = p_Colors[i];
			}
		}
	}
		
	public void Show (params string[] p_sTexts)
	{
		
		// Strings beyond the available meshes are ignored, and meshes without a string keep their
		// old text.
		for(int i=0;i<p_sTexts.Length;i++)
		{
			if(m_Texts.Length>i)
			{	
				m_Texts[i].text = p_sTexts[i];
			}
		}

		gameObject.SetActiveRecursively(true);
	}
	
	void Handle_Button (object sender)
	{
		if(OnClick!=null)
		{
			for(int i=0;i<m_Btns.Length;i++)
			{
				if((Button3d)sender==m_Btns[i])
				{
					OnClick(i);
					break;
				}
			}
		}
		
		gameObject.SetActiveRecursively(false);
	}
	
}
