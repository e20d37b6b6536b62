using UnityEngine;
using System.Collections;

#if UNITY_ANDROID
public class ClassificaMain : Frame2dManager, SceneSub, SceneSubFc
{
  #region Definizioni
  private enum eFrames
  {
    Bg=0,
    Title=1,
    Timer=2,
    Ranking=3,
    Back=4,
    MedalGold=5,
    MedalSilver=6,
    MedalBronze=7,
    Popup=8
  }
  private enum eRowsResult
  {
    Score_One, Score_Two, Score_Three,
    Id_First, Id_Second, Id_Third, Position, Score_Me
  }
  private enum eRowsTime
  {
    Timer, Gold, Silver, Bronze
  }
  #endregion
  
  #region Variabili pubbliche
  
  public GUIStyle m_StyleFirst;
  public GUIStyle m_StyleSecond;
  public GUIStyle m_StyleThird;
  public GUIStyle m_StyleYou;
  public GUIStyle m_StyleDefault;
  
  public TweenUserTime m_TweenTitle;
    
  #endregion
  
  #region Variabili private
  private string m_sName;
  private string m_sAccessToken;
  private float m_nSecondsForEndOfTournament;
  
  private float m_nTimeoutLogin;
  private float m_nLoginTries;
  private float m_nTimeoutLoginMax = 5;

  private float m_nTimeLogin;
  
  private bool m_bLoaded;
  #endregion
  
  #region Eventi
  public event EventAction<string> Exit;
  public event EventWithoutParams Loaded;
  public event EventAction<string> Exception;
  #endregion
  
  public bool Unloading
  {
    get { return false; }
  }
  
  public AchievementFactory AF
  {
    set {}
  }

  public FacebookBrag FB
  {
    set {}
  }

  void Start()
  {
    FacebookManager.customRequestReceivedEvent += LoadFromServer;
    FacebookManager.customRequestFailedEvent += FacebookLogin;
    FacebookManager.loginSucceededEvent += FacebookLoggedIn;
    if(FacebookAndroid.isSessionValid())
      FacebookLoggedIn();
    else
      FacebookLogin(string.Empty);
    
    MapBtnEvent((int)eFrames.Back, Handle_Back);
    MapBtnEvent((int)eFrames.Popup, Handle_Popup);

    PopupClassifica popup = (PopupClassifica)m_Frames[(int)eFrames.Popup];
    popup.m_Vincitori = new VoceClassifica[4];
    popup.m_StylesWinners = new GUIStyle[4];
    popup.m_StylesWinners[0] = m_StyleFirst;
    popup.m_StylesWinners[1] = m_StyleSecond;
    popup.m_StylesWinners[2] = m_StyleThird;
    popup.m_StylesWinners[3] = m_StyleYou;

    RankingManager ranking = (RankingManager)m_Frames[(int)eFrames.Ranking];
    ranking.m_Styles[0] = m_StyleFirst;
    ranking.m_Styles[1] = m_StyleSecond;
    ranking.m_Styles[2] = m_StyleThird;
    ranking.m_Styles[3] = m_StyleYou;
    ranking.m_Styles[4] = m_StyleDefault;
    
    DisplayAdjuster.SetOne(ranking);
    
    SetTweens();
  }

  void Handle_Back(Frame sender)
  {
    FacebookManager.customRequestReceivedEvent -= LoadFromServer;
    FacebookManager.customRequestFailedEvent -= FacebookLogin;
    FacebookManager.loginSucceededEvent -= FacebookLoggedIn;
    
    if(Exit != null)
      Exit("Menu");
  }
  void Handle_Popup(Frame sender)
  {
    VisibleFramesSet(false);
  }
  
  void LoadFromServer(object p_Data)
  {
    m_sName = ((System.Collections.Hashtable)p_Data)["id"].ToString();
    
    if(!m_sName.StartsWith(Defines.FacebookIdPrefix))
      m_sName = Defines.FacebookIdPrefix + m_sName;
    
    PlayerPrefs.SetString(Defines.PP_FacebookId, m_sName);
    
    Debug.Log("FB id ottenuto: " + m_sName);
    
    Debug.Log("Mando richiesta al nostro server per la classifica");
    StartCoroutine(IO_Common.RemoteRequest(Defines.PathPhp, RankingObtained, RemoteRequestFailed,
      "Action=Get",
      "User=" + m_sName, "Access=" + m_sAccessToken));
  }

  void RankingObtained(string p_sData)
  {
    Debug.Log("Stringa dal server per ranking: " + p_sData);

    ((RankingManager)m_Frames[(int)eFrames.Ranking]).InitVoices(p_sData.Split(new char[]{Defines.CharSepLine}, System.StringSplitOptions.RemoveEmptyEntries));
    
    StartCoroutine(IO_Common.RemoteRequest(Defines.PathPhp, WeeklyInfoObtained, RemoteRequestFailed,
      "Action=Time",
      "User=" + m_sName, "Access=" + m_sAccessToken));
  }
  
  void WeeklyInfoObtained(string p_sData)
  {
    Debug.Log("Stringa dal server per settimana: " + p_sData);
    
    WeeklyResultElaborate(p_sData);
    
    m_bLoaded = true;
    
    if(Loaded != null)
      Loaded(this);
  }
  
  void RemoteRequestFailed(string p_sErr)
  {
    if(Exception != null)
      Exception("Server failure " + p_sErr);
    else
      Debug.Log("Server failure " + p_sErr);
    
    Handle_Back(null);
  }
  
  void FacebookLogin(string p_sError)
  {
    Debug.Log(p_sError);
    
    m_nTimeoutLogin = m_nTimeoutLoginMax;
    m_nLoginTries = 3;
    
    FacebookAndroid.logout();
    FacebookAndroid.loginWithRequestedPermissions(new string[]{"publish_stream"});
  }
  
  void FacebookLoggedIn()
  {
    Debug.Log("Raggiunta funzione FacebookLoggedIn");
    
    m_nTimeoutLogin = 0;
    
    System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
    dict["Fields"] = "id";
    
    m_sAccessToken = FacebookAndroid.getAccessToken();
    Debug.Log("Access Token ricevuto");
    
    FacebookAndroid.graphRequest (Defines.PathFacebook, "GET", dict);
  }
  
  void WeeklyResultElaborate(string p_sData)
  {
    string[] sLines = p_sData.Split(new char[]{Defines.CharSepLine}, System.StringSplitOptions.RemoveEmptyEntries);

    string[] sRowTime = sLines[(int)eRowsResult.Score_One].Split(Defines.CharSepField);
    m_nSecondsForEndOfTournament = float.Parse(sRowTime[(int)eRowsTime.Timer]);

    m_nTimeLogin = Time.time;
    
    ((FrameTxtImg)m_Frames[(int)eFrames.MedalGold]).m_Text = sRowTime[(int)eRowsTime.Gold];
    ((FrameTxtImg)m_Frames[(int)eFrames.MedalSilver]).m_Text = sRowTime[(int)eRowsTime.Silver];
    ((FrameTxtImg)m_Frames[(int)eFrames.MedalBronze]).m_Text = sRowTime[(int)eRowsTime.Bronze];

    //Prendo gli eventuali vincitori
    if(sLines.Length == 2)
    {
      PopupClassifica popup = (PopupClassifica)m_Frames[(int)eFrames.Popup];

      string[] sData = sLines[1].Split(Defines.CharSepField);
      
      int nMyPosition = int.Parse(sData[(int)eRowsResult.Position]);
 
      popup.m_Vincitori[0] = ((RankingManager)m_Frames[(int)eFrames.Ranking]).GetVoce(sData[(int)eRowsResult.Id_First]);
      if(popup.m_Vincitori[0] != null)
        popup.m_Vincitori[0].m_sScoreOld = sData[(int)eRowsResult.Score_One];
      
      popup.m_Vincitori[1] = ((RankingManager)m_Frames[(int)eFrames.Ranking]).GetVoce(sData[(int)eRowsResult.Id_Second]);
      if(popup.m_Vincitori[1] != null)
        popup.m_Vincitori[1].m_sScoreOld = sData[(int)eRowsResult.Score_Two];
      
      popup.m_Vincitori[2] = ((RankingManager)m_Frames[(int)eFrames.Ranking]).GetVoce(sData[(int)eRowsResult.Id_Third]);
      if(popup.m_Vincitori[2] != null)
        popup.m_Vincitori[2].m_sScoreOld = sData[(int)eRowsResult.Score_Three];
      
      if(nMyPosition > 2)
      {
        popup.m_nYouPos = nMyPosition;
        popup.m_Vincitori[3] = ((RankingManager)m_Frames[(int)eFrames.Ranking]).GetVoce(m_sName);
        if(popup.m_Vincitori[3] != null)
          popup.m_Vincitori[3].m_sScoreOld = sData[(int)eRowsResult.Score_Me];
      }
      else
        popup.m_Vincitori[3] = null;
    }
    
    VisibleFramesSet(sLines.Length == 2);
  }
  
  void VisibleFramesSet(bool p_bPopup)
  {
    m_Frames[(int)eFrames.Back].enabled = !p_bPopup;
    m_Frames[(int)eFrames.Ranking].enabled = !p_bPopup;
    m_Frames[(int)eFrames.Popup].enabled = p_bPopup;
  }
  
  void SetTweens()
  {
    Tween rotation = new TweenFrameRotation();
    rotation.InitTwofold(new float[]{5f}, TweenEase.eFunction.InOutSine, TweenEase.eFunction.InOutSine, 0.5f, 0, Tween.eTransform.Relative);
    
    m_TweenTitle.AddTween(rotation, 0);
    m_TweenTitle.SetLoop(0, true);
    m_TweenTitle.SequenceStart(0);
  }

  void FixedUpdate()
  {
    if(m_nTimeoutLogin > 0)
    {
      m_nTimeoutLogin -= Time.fixedDeltaTime;
      
      if(m_nTimeoutLogin <= 0)
      {
        if(m_nLoginTries == 0)
        {
          Debug.Log("Timeout ricevuto. Torno al menu.");
          Handle_Back(null);
        }
        else if(FacebookAndroid.isSessionValid())
        {
          FacebookLoggedIn();
        }
        else
        {
          m_nLoginTries --;
          m_nTimeoutLogin = m_nTimeoutLoginMax;
        }
      }
    }
    
    if(!m_bLoaded)
      return;
    
    System.TimeSpan time = System.TimeSpan.FromSeconds(m_nSecondsForEndOfTournament + m_nTimeLogin - Time.time);
    
    ((FrameTxtImg)m_Frames[(int)eFrames.Timer]).m_Text =
      time.Days.ToString("00") + "D : " + time.Hours.ToString("00") + "H : " + time.Minutes.ToString("00") + "M : " + time.Seconds.ToString("00") + "S";
    
    if((m_nSecondsForEndOfTournament + m_nTimeLogin - Time.time) < 0)
    {
      m_bLoaded = false;
      FacebookManager.customRequestReceivedEvent -= LoadFromServer;
      FacebookManager.customRequestFailedEvent -= FacebookLogin;
      FacebookManager.loginSucceededEvent -= FacebookLoggedIn;

      if(Exit != null)
        Exit("Classifica");
    }
  }
}
#endif
