using UnityEngine;

#if UNITY_ANDROID
public class PopupClassifica : FrameBtn
{
  [HideInInspector]
  public VoceClassifica[] m_Vincitori;
  [HideInInspector]
  public int m_nYouPos;
  public float m_nRowWidth;
  public float m_nRowHeight;
  public Rect m_InnerCoords;
  public float m_nSizeImage;
  public float m_nSizePosition;
  [HideInInspector]
  public GUIStyle[] m_StylesWinners;

  protected override void Start()
  {
    base.Start();
    
    m_InnerCoords = Frame.ScreenPercentToCoordinates(m_InnerCoords);
    
    m_nRowWidth = m_InnerCoords.width;
    m_nRowHeight = m_InnerCoords.height / 4;

    m_nSizeImage *= Screen.width;
    m_nSizePosition *= Screen.width;
  }
  
  protected override void InnerDraw()
  {
    base.InnerDraw();
    
    if(m_Vincitori == null)
      return;
    
    GUI.BeginGroup(m_InnerCoords);
    for(int i = 0; i < 4; i++)
    {
      if(m_Vincitori[i] != null)
        m_Vincitori[i].Draw(
          m_StylesWinners[i],
          m_nRowHeight,
          m_nRowWidth,
          m_nSizePosition,
          m_nSizeImage,
          i < 3 ? (i + 1) : m_nYouPos, false);
    }
    GUI.EndGroup();
  }
}
#endif
