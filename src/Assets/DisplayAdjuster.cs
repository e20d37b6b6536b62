/*
 * Swaps GUI fonts and texture path prefixes when the screen is wide or narrow enough. Awake picks
 * the hi-res set when the width exceeds HiRes, or the lo-res set when it is below LoRes, but only
 * if that set has as many fonts as m_FontsDefault. It then rewrites the skin fonts and calls
 * SetAll, which walks every Frame2dManager and FrameTxtImg in the scene. SetAll runs again on each
 * level load and whenever FixedUpdate sees the screen size change. The static flag, path and
 * Instance are shared with the static SetOne and FontChange, so Awake must run before either is
 * used.
 */
using UnityEngine;

public class DisplayAdjuster : MonoBehaviour 
{
	public GUISkin[] m_Skins ;
	public Font[] m_FontsHiRes ;
	public Font[] m_FontsDefault ;
	public Font[] m_FontsLoRes ;
	public int HiRes = 1024 ;
	public int LoRes = 400 ;
	public string m_sPathHires = string.Empty ;
	public string m_sPathLores = string.Empty ;
	
	/// <summary>
	/// Static so the static SetOne can test it; it is only ever set to true, never reset.
	/// </summary>
	private static bool m_bChange = false ;
	private static string m_sPathDaMettere= string.Empty;
	/// <summary>
	/// Same-index replacements for m_FontsDefault; stays null unless Awake chooses a set.
	/// </summary>
	private Font[] m_FontDaMettere ;
	private static DisplayAdjuster Instance ;
	/// <summary>
	/// Screen size at the last SetAll; FixedUpdate compares against it to detect a resize.
	/// </summary>
	private float m_nScreenWidth ;
	private float m_nScreenHeight ;

	//			Path
#region Path
	public static string Path
	{get {return m_sPathDaMettere;}
	}
#endregion
	//			Singleton
#region Singleton
	private void Awake ()
	{
		// Set first because FontChange reads the font arrays through Instance.
		Instance = this; 
		//-------Verifico se devo cambiare il font
		if(Screen.width >HiRes && m_FontsHiRes.Length == m_FontsDefault.Length)
		{	m_bChange = true ;
			m_FontDaMettere = m_FontsHiRes ;
			m_sPathDaMettere = m_sPathHires ;
		}	
		// Tested after the hi-res case, so it wins if both hold. With 1024 and 400, a width of
		// 1280 picks hi-res, 320 picks lo-res and 800 keeps the defaults.
		if(Screen.width <LoRes && m_FontsLoRes.Length == m_FontsDefault.Length)
		{	m_bChange = true ;
			m_FontDaMettere = m_FontsLoRes ;
			m_sPathDaMettere = m_sPathLores ;
		}
		if(!m_bChange)
		{	return ;
		}
		//-------Li cambio se devo farlo
		for(int i = 0 ; i < m_Skins.Length ; i++)
		{	m_Skins[i].font = FontChange(m_Skins[i].font);
			m_Skins[i].box.font = FontChange(m_Skins[i].box.font);
			m_Skins[i].button.font = FontChange(m_Skins[i].button.font);
			m_Skins[i].label.font = FontChange(m_Skins[i].label.font);
			m_Skins[i].textField.font = FontChange(m_Skins[i].textField.font);
		}
		SetAll();
	}
	
	void OnLevelWasLoaded()
	{	if(!m_bChange)
		{	return ;
		}
		SetAll();
	}
		/// <summary>
		/// Maps skin fonts back through FontChangeBack's reverse index lookup.
		/// </summary>
		private void OnApplicationQuit()
	{	if(m_bChange)
		{	for(int i = 0 ; i < m_Skins.Length ; i++)
			{	m_Skins[i].font = FontChangeBack(m_Skins[i].font);
				m_Skins[i].box.font = FontChangeBack(m_Skins[i].box.font);
				m_Skins[i].button.font = FontChangeBack(m_Skins[i].button.font);
				m_Skins[i].label.font = FontChangeBack(m_Skins[i].label.font);
				m_Skins[i].textField.font = FontChangeBack(m_Skins[i].textField.font);
			}
		}		
	}	
#endregion
	private void FixedUpdate()
	{	if(Screen.width != m_nScreenWidth || Screen.height !=m_nScreenHeight)
		{	SetAll() ;
		}
	}
	
	public static void SetOne(FrameTxtImg p_Frame)
	{	if(!m_bChange)
		{	return ;
		}
		// Both texture paths get the prefix only when the frame has a main texture.
		if(p_Frame.m_sTexture != string.Empty)
		{	
			p_Frame.m_sTexture = Instance.PathChange(p_Frame.m_sTexture);
			p_Frame.m_sTextureActive = Instance.PathChange(p_Frame.m_sTextureActive);
		}
			p_Frame.FontUsed = FontChange(p_Frame.FontUsed) ;
	}	
	
	//			SET ALL
	#region SET ALL
	public void SetAll()
	{	//-------GUI Testuali	
		m_nScreenWidth = Screen.width ;
		m_nScreenHeight = Screen.height ;
		if(!m_bChange)
		{	return ;
		}
		// A nested component is found once per ancestor, so it can be visited several times.
		// PathChange's StartsWith check keeps it from being prefixed twice.
		foreach(GameObject l_Obj in FindObjectsOfType(typeof(GameObject)))
		{	foreach(Frame2dManager l_Frame2dManager in l_Obj.GetComponentsInChildren<Frame2dManager>(true))
			{	l_Frame2dManager.SetContainer();
			}
			foreach(FrameTxtImg l_FrameTxtImg in l_Obj.GetComponentsInChildren<FrameTxtImg>(true))
			{	SetOne(l_FrameTxtImg);
			}
		}
	}	
#endregion
	
	//			Cambio
	#region Cambio
	private static Font FontChange(Font f)
	{	for(int i = 0 ; i < Instance.m_FontsDefault.Length ; i++)
		{	if(Instance.m_FontsDefault[i] == f)
			{	return Instance.m_FontDaMettere[i];
			}
		}
		// Fonts not in the default list come back unchanged, so fonts that were already swapped
		// pass through.
		return f;
		
	}
	private Font FontChangeBack(Font f)
	{	for(int i = 0 ; i < m_FontsDefault.Length ; i++)
		{	if(m_FontDaMettere[i] == f)
			{	return m_FontsDefault[i] ;
			}
		}
		return f ;
	}
	/// <summary>
	/// Example with prefix "Hi/": "Btn" becomes "Hi/Btn", and "Hi/Btn" stays as it is.
	/// </summary>
	private string PathChange (string p_sPath)
	{	if(m_sPathDaMettere == string.Empty || p_sPath.StartsWith(m_sPathDaMettere))
		{	return p_sPath;
		}
		else
		{	return m_sPathDaMettere + p_sPath ;
		}
		
	}
#endregion
	
}
