using UnityEngine;

#if UNITY_ANDROID
public class VoceClassifica
{
  public enum eRowsRanking
  {
    Fb_id, Nome, Cognome, Pic, Score
  }

  public Texture2D m_Texture;
  public string m_sId;
  public string m_sName;
  public string m_sScore;
  public string m_sScoreOld;
  
  public VoceClassifica(Frame p_Loader, string p_sData)
  {
    string[] val = p_sData.Split(Defines.CharSepField);
    m_sId = val[(int)eRowsRanking.Fb_id];
    m_sName = val[(int)eRowsRanking.Nome];
    if(m_sName.Length > 10)
      m_sName = m_sName.Substring(0, 10);
    m_sScore = val[(int)eRowsRanking.Score];
    p_Loader.StartCoroutine(ImageLoader.Load(TextureLoaded, TextureLoadFail, val[(int)eRowsRanking.Pic]));
  }
  void TextureLoaded(Texture2D p_Texture)
  {
    m_Texture = p_Texture;
  }
  void TextureLoadFail(string p_sError)
  {
    Debug.Log("Image load failed " + p_sError);
  }
  
  public void Draw(GUIStyle p_Style, float p_nRowHeight, float p_nRowWidth, float p_nSizePos, float p_nSizeImage, int p_nPosition, bool p_bScore)
  {
    Texture2D backUp = p_Style.normal.background;
    GUILayout.BeginHorizontal(p_Style, GUILayout.Width(p_nRowWidth), GUILayout.Height(p_nRowHeight));
    
    p_Style.normal.background = null;
    
    GUILayout.Label(p_nPosition.ToString(), p_Style, GUILayout.Width(p_nSizePos), GUILayout.Height(p_nRowHeight));
    
    GUILayout.BeginVertical(GUILayout.Height(p_nRowHeight));
    GUILayout.Label("", p_Style, GUILayout.Height((p_nRowHeight - p_nSizeImage) / 2));
    p_Style.normal.background = m_Texture;
    GUILayout.Label("", p_Style, GUILayout.Width(p_nSizeImage), GUILayout.Height(p_nSizeImage));
    GUILayout.EndVertical();
    
    p_Style.normal.background = null;
    GUILayout.Label(m_sName, p_Style, GUILayout.Height(p_nRowHeight));
    if(p_bScore)
      GUILayout.Label(m_sScore, p_Style, GUILayout.Height(p_nRowHeight));
    else
      GUILayout.Label(m_sScoreOld, p_Style, GUILayout.Height(p_nRowHeight));
    
    GUILayout.EndHorizontal();
    
    p_Style.normal.background = backUp;
  }
}
#endif
