/*
 * Base class for GUI elements placed by screen fractions and drawn in OnGUI order by a manager.
 * Start takes the fractional rect from the inspector, or looks it up in FrameLoader by GameObject
 * name when its width is zero, optionally corrects it for aspect ratio, and converts it to pixels.
 * The pixel rect is relative to the container stored by SetContainer, or to the whole screen if no
 * container has been stored. Draw rotates around the rect centre when asked, sets GUI.color,
 * delegates to the subclass InnerDraw, then restores the GUI matrix.
 */
using UnityEngine;

public abstract class Frame : MonoBehaviour
{
	public bool m_bRatioEnforce = true;
	public Vector2 m_vRatioEnforce = new Vector2(2, 3);

	public Color BackgroundColor = Color.white;	
		
	public bool m_bUsePercentCoordinates;
	public Rect m_PercentCoordinates;
	public Rect m_Coordinates;

	public float m_nRotation;	
	private Matrix4x4 matrixBackup;

	protected Rect m_Screen = new Rect(0, 0, 0, 0);
	
	public static Rect ScreenPercentToCoordinates(Rect p_Source)
	{
		return new Rect(p_Source.x * Screen.width, p_Source.y * Screen.height, p_Source.width * Screen.width, p_Source.height * Screen.height);
	}
	
	public static Rect ScreenPercentToCoordinates(Rect p_Source, Rect p_Container)
	{
		return new Rect(p_Source.x * p_Container.width + p_Container.x, p_Source.y * p_Container.height + p_Container.y, p_Source.width * p_Container.width, p_Source.height * p_Container.height);
	}	
	
	/// <summary>
	/// Stretches the height by screenRatio / targetRatio and moves y up by half of the added part,
	/// keeping the element centred. Example: screen ratio 1.5 and target 2/3 with height 0.2 give
	/// height 0.45 and nDiffHeight 0.25, so y decreases by 0.125.
	/// </summary>
	public static Rect ScreenPercentEnforceRatio(Rect p_Source, float p_nRatio)
	{
		Rect pR = new Rect(p_Source);
		float nOriginalRatio = (float)Screen.width / (float)Screen.height;
		
		if(nOriginalRatio != p_nRatio)
		{
			pR.height *= nOriginalRatio / p_nRatio;			
			float nDiffHeight = pR.height * (1 - p_nRatio / nOriginalRatio);
			pR.y -= nDiffHeight / 2.0f;
		}
		
		return pR;
	}
	
	
	protected virtual void Start ()
	{
		if(m_bUsePercentCoordinates)
		{
			// A zero width means no rect was set in the inspector, so the position table is
			// searched by this object's name.
			if(m_PercentCoordinates.width == 0)
				m_PercentCoordinates = FrameLoader.GetScreenPercent(this.name);
	
			if(m_bRatioEnforce)
				m_PercentCoordinates = ScreenPercentEnforceRatio(m_PercentCoordinates, m_vRatioEnforce.x / m_vRatioEnforce.y);
			
			// A container stored earlier by SetContainer, such as one sent from
			// Frame2dManager.Awake, takes precedence over the full screen.
			if(m_Screen.width == 0 || m_Screen.height == 0)
				m_Coordinates = ScreenPercentToCoordinates(m_PercentCoordinates);
			else
				m_Coordinates = ScreenPercentToCoordinates(m_PercentCoordinates, m_Screen);
		}
	}
	
	/// <summary>
	/// Stores the container so a later Start also maps into it, and recomputes pixels from whatever
	/// percent rect is currently held.
	/// </summary>
	public virtual Rect SetContainer(Rect p_Container)
	{
		m_Screen = p_Container;
		m_Coordinates = ScreenPercentToCoordinates(m_PercentCoordinates, p_Container);
		return m_Coordinates;
	}
	
	public virtual void Draw()
	{
		if(!enabled) return;
		
		if(m_nRotation != 0)
		{
			// The matrix is saved so the rotation affects only this frame's InnerDraw and is
			// undone afterwards.
			matrixBackup = GUI.matrix;
			GUIUtility.RotateAroundPivot(m_nRotation, new Vector2((m_Coordinates.xMax+ m_Coordinates.xMin) / 2, (m_Coordinates.yMax + m_Coordinates.yMin) / 2));
		}
		
		// GUI.color is not restored after drawing, so the next frame drawn keeps this tint unless
		// it sets its own.
		GUI.color = BackgroundColor;
		
		InnerDraw();
	
		if(m_nRotation != 0)
			GUI.matrix = matrixBackup;		
	}
	
	protected abstract void InnerDraw();
}
