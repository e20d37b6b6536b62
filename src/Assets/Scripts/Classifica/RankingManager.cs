using UnityEngine;

#if UNITY_ANDROID
public class RankingManager : FrameTxtImg
{
  private float m_nInertiaDuration = 1;
  public enum eStyles
  {
    First=0, Second=1, Third=2, Me=3, Default=4
  }
  public float m_nSizeImage;
  public float m_nSizePosition;
  
  private float m_nRowWidth;
  private float m_nRowHeight;
  private VoceClassifica[] m_Voci;
  private Vector2 m_vScroll;
  private Rect m_ScrollRect;
  private string m_sMyId;
  private float m_nInertia;
  private float m_nSpeed;
  private float m_nTimeTouchOver;
  private bool m_bMoving;
  private bool m_bHasTouchedMe;
  
  [HideInInspector]
  public GUIStyle[] m_Styles = new GUIStyle[5];
  
  protected override void Start()
  {
    base.Start();

    m_nSizeImage *= Screen.width;
    m_nSizePosition *= Screen.width;
  }
  
  public void InitVoices(params string[] p_sAmici)
  {
    m_sMyId = PlayerPrefs.GetString(Defines.PP_FacebookId);
    
    if(m_Voci != null)
    {
      foreach(VoceClassifica voce in m_Voci)
        Destroy(voce.m_Texture);
      m_Voci = null;
      Resources.UnloadUnusedAssets();
    }
    
    if(m_Coordinates.width == 0)
      Start();
    
    m_nRowHeight = m_Coordinates.height / 5;
    m_nRowWidth = m_Coordinates.width - 25;
    
    m_Voci = new VoceClassifica[p_sAmici.Length];
    for(int i = 0; i < p_sAmici.Length; i++)
      m_Voci[i] = new VoceClassifica(this, p_sAmici[i]);
    
    m_ScrollRect = new Rect(0, 0, m_nRowWidth , m_Voci.Length * m_nRowHeight);
  }
  protected override void InnerDraw()
  {
    if(m_Voci == null)
      return;
    
    m_vScroll = GUI.BeginScrollView(m_Coordinates, m_vScroll, m_ScrollRect);
    for(int i = 0; i < m_Voci.Length; i++)
    {
      GUIStyle style = m_Styles[(int)eStyles.Default];
      
      if(i == 0) style = m_Styles[(int)eStyles.First];
      else if(i == 1) style = m_Styles[(int)eStyles.Second];
      else if(i == 2) style = m_Styles[(int)eStyles.Third];
      else if(m_Voci[i].m_sId == m_sMyId) style = m_Styles[(int)eStyles.Me];
      
      m_Voci[i].Draw(style, m_nRowHeight, m_nRowWidth, m_nSizePosition, m_nSizeImage, i+1, true);
    }
    GUI.EndScrollView();
  }
  
  public VoceClassifica GetVoce(string p_sId )
  {
    if(p_sId == string.Empty)
      return null;
    
    foreach(VoceClassifica voce in m_Voci)
    {
      if(voce != null && voce.m_sId == p_sId )
        return voce;
    }
    Debug.LogWarning(p_sId + " non trovato");
    return null;
  }

  void Update()
  {
    if(Input.touchCount == 1)
    {
      Touch touch = Input.GetTouch(0);
      switch(touch.phase)
      {
      #region BeganTouch
      case TouchPhase.Began:
        m_bHasTouchedMe = m_Coordinates.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y));
        m_bMoving = false;
        break;
      #endregion
      #region MovingTouch
      case TouchPhase.Moved:
        if(!m_bHasTouchedMe)
          return;
        m_bMoving = true;
        m_vScroll.y += touch.deltaPosition.y;
        
        if(touch.deltaPosition.y * touch.deltaPosition.y > 25)
          m_nInertia = touch.deltaPosition.y / touch.deltaTime;
        
        break;
      #endregion
      #region StationaryTouch
      case TouchPhase.Stationary:
        if(!m_bHasTouchedMe)
          return;
        m_nInertia = 0;
        break;
      #endregion
      #region EndingTouch
      case TouchPhase.Ended:
        if(!m_bHasTouchedMe)
          return;
        m_bHasTouchedMe = false;
        if(m_bMoving)
          m_nSpeed = m_nInertia;
        m_bMoving = false;
        m_nTimeTouchOver = Time.time;
        break;
      #endregion
      }
    }
    else if(m_nSpeed != 0)
    {
      float l_nMedian = (Time.time - m_nTimeTouchOver) / m_nInertiaDuration;
      
      float l_nSpeed = Mathf.Lerp(m_nSpeed, 0, l_nMedian);
      
      m_vScroll.y += l_nSpeed * Time.deltaTime;
      
      if(m_vScroll.y < 0 || m_vScroll.y > (m_ScrollRect.height - m_Coordinates.height))
        m_nSpeed = -m_nSpeed / 2;
      
      if(l_nMedian >= 1)
        m_nSpeed = 0;
    }
  }

  public override Font FontUsed
  {
    get { return base.FontUsed; }
    set
    {
      foreach(GUIStyle style in m_Styles)
        style.font = value;
    }
  }
}
#endif
