/*
 * Builds in code the GameObjects and components the scenes need: Obj and Add make named objects,
 * Plane and Text make textured or text objects on the table, Frame and Manager make GUI frames and
 * the managers that own them, and Clip and Clips make audio clips. The static fonts and skin are
 * shared by every scene builder. Each frame gets GUIStyle instances of its own through Style, so
 * changing one frame's style leaves the others alone.
 */
using UnityEngine;

// What the scene files held: GameObjects, components and their field values, made in code.
public static class SceneBuild
{
	public static Font m_FontDefault = new Font("FontDefault");
	public static Font m_FontLoRes = new Font("FontLoRes");
	public static Font m_FontHiRes = new Font("FontHiRes");
	/// <summary>
	/// Static initializers run in textual order, so the three fonts exist before Skin() reads
	/// m_FontDefault; placing this field above them would give the skin null fonts.
	/// </summary>
	public static GUISkin m_Skin = Skin();

	//------------------------------------------------------------------
	static GUISkin Skin()
	{
		GUISkin l_Skin = ScriptableObject.CreateInstance<GUISkin>();
		l_Skin.name = "Skin";
		l_Skin.font = m_FontDefault;
		l_Skin.box.font = m_FontDefault;
		l_Skin.button.font = m_FontDefault;
		l_Skin.label.font = m_FontDefault;
		l_Skin.textField.font = m_FontDefault;
		return l_Skin;
	}
	//------------------------------------------------------------------
	public static GameObject Obj(string p_sName, Transform p_Parent)
	{
		GameObject l_Go = new GameObject(p_sName);
		// A null parent leaves the object at the scene root.
		if(p_Parent != null)
			l_Go.transform.parent = p_Parent;
		return l_Go;
	}
	//------------------------------------------------------------------
	public static T Add<T>(string p_sName, Transform p_Parent) where T : Component
	{
		return Obj(p_sName, p_Parent).AddComponent<T>();
	}
	//------------------------------------------------------------------
	public static GUIStyle Style()
	{
		GUIStyle l_Style = new GUIStyle();
		l_Style.font = m_FontDefault;
		return l_Style;
	}
	//------------------------------------------------------------------
	// a frame placed through FrameLoader by its name
	public static T Frame<T>(string p_sName, string p_sLocalized, string p_sTexture, Transform p_Parent) where T : FrameTxtImg
	{
		T l_Frame = Add<T>(p_sName, p_Parent);
		l_Frame.m_bUsePercentCoordinates = true;
		l_Frame.m_LocalizedString = p_sLocalized;
		l_Frame.m_sTexture = p_sTexture;
		// Style() is called once per field, so the normal, highlight and disabled styles are
		// separate objects.
		l_Frame.m_Style = Style();
		l_Frame.m_StyleTextHighlight = Style();
		// The cast goes through object because a generic T cannot be cast straight to
		// FrameBtn2State.
		if(l_Frame is FrameBtn2State)
			((FrameBtn2State)(object)l_Frame).m_StyleDisabled = Style();
		return l_Frame;
	}
	//------------------------------------------------------------------
	public static T Manager<T>(string p_sName, int p_nZOrder, params Frame[] p_Frames) where T : Frame2dManager
	{
		T l_Manager = Add<T>(p_sName, null);
		l_Manager.m_nZOrder = p_nZOrder;
		l_Manager.m_Frames = p_Frames;
		// Only frames still at the root are moved under the manager; frames that already have a
		// parent keep it.
		foreach(Frame l_Frame in p_Frames)
			if(l_Frame.transform.parent == null)
				l_Frame.transform.parent = l_Manager.transform;
		return l_Manager;
	}
	//------------------------------------------------------------------
	// a textured plane of the 3d scene, lying on the table
	public static GameObject Plane(string p_sName, Vector3 p_vPosition, string p_sTexture, Transform p_Parent)
	{
		GameObject l_Go = Obj(p_sName, p_Parent);
		l_Go.AddComponent<MeshRenderer>();
		if(p_sTexture != null)
			l_Go.renderer.material.mainTexture = (Texture)Resources.Load(p_sTexture);
		// With no parent the position is in world space, otherwise it is relative to the parent.
		if(p_Parent == null)
			l_Go.transform.position = p_vPosition;
		else
			l_Go.transform.localPosition = p_vPosition;
		return l_Go;
	}
	//------------------------------------------------------------------
	public static TextMesh Text(string p_sName, Vector3 p_vPosition, Transform p_Parent)
	{
		TextMesh l_Text = Plane(p_sName, p_vPosition, null, p_Parent).AddComponent<TextMesh>();
		return l_Text;
	}
	//------------------------------------------------------------------
	public static AudioClip Clip(string p_sName, float p_nSeconds)
	{
		// The clip is one channel at 44100 samples per second, so 0.5 seconds gives 22050 samples;
		// the int cast truncates any fraction.
		return AudioClip.Create(p_sName, (int)(p_nSeconds * 44100), 1, 44100, false);
	}
	//------------------------------------------------------------------
	public static AudioClip[] Clips(params string[] p_sNames)
	{
		AudioClip[] l_Clips = new AudioClip[p_sNames.Length];
		// Each clip lasts half a second and keeps the order of the names; no names gives an empty
		// array.
		for(int i = 0; i < p_sNames.Length; i++)
			l_Clips[i] = Clip(p_sNames[i], 0.5f);
		return l_Clips;
	}
}
