/*
 * Label frame that draws text in m_Style, with an optional second copy of the text drawn in
 * m_StyleTextHighlight at an offset. Background textures are named by resource path and loaded
 * only on MemoryUse. It first tries the current language folder "Loc_<language>/" and falls back
 * to the plain path. If a localization key is set, the frame registers with Localization. A
 * language change then calls UpdateText, which reloads the textures that came from a language
 * folder and looks up the new text.
 */
using UnityEngine;

public class FrameTxtImg : Frame, ILocalizable
{
	public GUIStyle m_Style;
	public GUIStyle m_StyleTextHighlight;
	
	public string m_Text;
	public string m_LocalizedString;
	
	public string m_sTexture;
	public string m_sTextureActive;
	
	public bool m_TextHasHighlight = false;

	public virtual Font FontUsed { 	
		get
		{
			return m_Style.font;
		} 
		
		set
		{
			m_Style.font = value;
			m_StyleTextHighlight.font = value;
		}
	}
	
	/// <summary>
	/// The default offset draws the highlight copy 3 pixels left of and 3 pixels above the main
	/// text.
	/// </summary>
	public Vector2 m_HighlightPosition = new Vector2(-3, -3);
	protected Rect m_HighlightCoordinates;
	
	/// <summary>
	/// True only during Start's own UpdateText call, so that call sets text without reloading
	/// textures.
	/// </summary>
	private bool first;
	
	protected override void Start()
	{
		base.Start();
		if(m_TextHasHighlight)
		{
			m_HighlightCoordinates = m_Coordinates;
			m_HighlightCoordinates.x += m_HighlightPosition.x;
			m_HighlightCoordinates.y += m_HighlightPosition.y;
		}
		
		// Flags reset; MemoryUse sets them to record which backgrounds came from a language
		// folder.
		normalLocalized = false;
		activeLocalized = false;

		first = true;
		// Frames with an empty key are never registered and keep their inspector text.
		if(m_LocalizedString != string.Empty)
		{
			Localization.Register(this);
			UpdateText();
		}
		first = false;
	}
	
	void OnDestroy()
	{
		Localization.Unregister(this);
	}
	
	public virtual void MemoryUse()
	{
		if(m_sTexture != string.Empty)
		{
			// Example: with Language "it" and m_sTexture "Menu/Play", "Loc_it/Menu/Play" is tried
			// first, then "Menu/Play".
			m_Style.normal.background = (Texture2D)Resources.Load("Loc_" + Localization.Language + "/" + m_sTexture);
			normalLocalized = true;
			if(m_Style.normal.background == null) 
			{
				normalLocalized = false;
				m_Style.normal.background = (Texture2D)Resources.Load(m_sTexture);
			}
		}

		if(m_sTextureActive != string.Empty)
		{
			m_Style.active.background = (Texture2D)Resources.Load("Loc_" + Localization.Language + "/" + m_sTextureActive);
			activeLocalized = true;
			if(m_Style.active.background == null) 
			{
				activeLocalized = false;
				m_Style.active.background = (Texture2D)Resources.Load(m_sTextureActive);
			}
		
		}
	}

	public virtual void MemoryFree()
	{
		// Only the slots backed by a resource name are cleared; a background set another way, such
		// as ProgressBar's generated texture, stays.
		if(m_sTexture != string.Empty)
			m_Style.normal.background = null;
		if(m_sTextureActive != string.Empty)
			m_Style.active.background = null;
	}
	
	

	public virtual void ChangeTextures()
	{
		// Only the localized slots are reloaded, using the new Language in the path.
		if(normalLocalized)
		{
			m_Style.normal.background = (Texture2D)Resources.Load("Loc_" + Localization.Language + "/" + m_sTexture);
		}

		if(activeLocalized)
		{
			m_Style.active.background = (Texture2D)Resources.Load("Loc_" + Localization.Language + "/" + m_sTextureActive);
		}
	}
	
	private bool normalLocalized;
	private bool activeLocalized;
		
	protected override void InnerDraw()
	{
		GUI.Label(m_Coordinates, m_Text, m_Style);
		
		if(m_TextHasHighlight)
			GUI.Label(m_HighlightCoordinates, m_Text, m_StyleTextHighlight);
	}
	
	public virtual void UpdateText()
	{
		if(!first)
		{
			// Called by Localization after a language switch, and once from Start with first set.
			ChangeTextures();
		}
	
		if(m_LocalizedString != string.Empty)
		{
			m_Text = Localization.Text(m_LocalizedString);
		}
		else
		{
			// An empty key clears the text.
			m_Text = string.Empty;
		}

	}
	
	/// <summary>
	/// Sets the pixel rect directly and keeps the highlight rect in step; the percent rect is
	/// untouched, so a later SetContainer overrides this.
	/// </summary>
	public void SetRect(Rect p_Rect)
	{
		m_Coordinates = p_Rect;
		
		if(m_TextHasHighlight)
		{
			m_HighlightCoordinates = m_Coordinates;
			m_HighlightCoordinates.x += m_HighlightPosition.x;
			m_HighlightCoordinates.y += m_HighlightPosition.y;
		}
	}
}
