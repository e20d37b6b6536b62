/*
 * Keeps the achievement list, restores each item's saved value at start, and passes level and hit
 * events only to items of the current mission. It rewrites the whole save whenever any item
 * reports a change. The current mission is the lowest mission number that still has an unachieved
 * item, and it is recomputed only at start, on a level start numbered 0 or less, and after a
 * failed level. InitTweens must build the popup sequences before an item is achieved.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementFactory : MonoBehaviour
{
	public List<Achievement> m_Items = new List<Achievement>();
	public GameObject m_SkinAchievement;
	public TweenUser m_TweenLevel;
	public TweenUser m_TweenAchievement;
	
	public int m_nMissionCurrent;
	public int m_nMissionMax;
	
	private string[] m_sResults;
	
	/// <summary>
	/// Key passed to CryptoMd5 both when writing the hashed save string and when checking it on
	/// load.
	/// </summary>
	private string m_sCryptoKey = "sostituto";
	
	#region proprietà
	
	/// <summary>
	/// True when every item of the current mission is achieved; false when no mission is current
	/// (-1).
	/// </summary>
	private bool MissionOver {
		get {
			if (m_nMissionCurrent == -1) return false;
			foreach (Achievement a in m_Items) {
				if (a.Mission == m_nMissionCurrent && !a.Achieved) return false;
			}
			return true;
		}
	}
	
	private void Start(){
    	string results = string.Empty;
        if (PlayerPrefs.HasKey("Achievements")){
			results = PlayerPrefs.GetString("Achievements");
			// A stored string that fails the check is dropped, so every item starts from an empty
			// value.
			if (CryptoMd5.HashCheck(results, m_sCryptoKey))
				results = CryptoMd5.HashStrip(results);
			else{
				results = string.Empty;
				Debug.Log("Achievements::Riconoscimento fallito");
			}
        } 
    	// ResultsSave ends every value with ';', so items saved as "OK" and "3/10" split into
    	// "OK", "3/10" and a trailing empty entry; items past the saved count get an empty string.
    	m_sResults = results.Split(';');
    	for (int i=0; i < m_Items.Count; i++){
        	m_Items[i].Init(m_sResults.Length > i ? m_sResults[i] : string.Empty);
        	m_Items[i].ResultChanged += Handle_ResultChanged;
        	m_Items[i].Id = i.ToString();
    	}
    	// Runs after every Init, so the mission is chosen from the restored Achieved states.
    	SetMission();
	}
	
	/// <summary>
	/// Builds the sequences started in Handle_ResultChanged; does nothing when m_TweenLevel is
	/// unset.
	/// </summary>
	public void InitTweens(){
		if (m_TweenLevel == null) return;
		
		Tween TrasTemp = new TweenPosition();
		Tween TrasTemp2 = new TweenPosition();
		
		TrasTemp.Init(new float[3]{0f,14.5f,9.5f}, TweenEase.eFunction.Linear, 0.5f, 0f, Tween.eTransform.Absolute);
		TrasTemp2.Init(new float[3]{0f,14.5f,13f}, TweenEase.eFunction.Linear, 0.5f, 3f, Tween.eTransform.Absolute);
		
		m_TweenAchievement.AddTween(TrasTemp,0);
		m_TweenAchievement.AddTween(TrasTemp2,0);
		m_TweenAchievement.SequenceOver += TweenOver;
		
		Tween RotTemp = new TweenRotation();
		TrasTemp = new TweenColor();
		TrasTemp2 = new TweenColor();
		
		TrasTemp.Init(new float[4]{-1f,-1f,-1f,1f}, TweenEase.eFunction.Linear, 0.25f,0.5f, Tween.eTransform.Absolute);
		// These colour tweens change only the fourth component, because the first three are marked
		// as ignored.
		TrasTemp.SetIgnoredData(new bool[4]{true,true,true,false});
		TrasTemp2.Init(new float[4]{-1f,-1f,-1f,0f}, TweenEase.eFunction.Linear, 0.25f, 3f, Tween.eTransform.Absolute);
		TrasTemp2.SetIgnoredData(new bool[4]{true,true,true,false});
		RotTemp.Init(new float[3]{0f,1440f,0f}, TweenEase.eFunction.Linear, 2.5f, 0.5f, Tween.eTransform.Relative);
		
		m_TweenLevel.AddTween(TrasTemp,0);
		m_TweenLevel.AddTween(TrasTemp2,0);
		m_TweenLevel.AddTween(RotTemp, 0);
		m_TweenLevel.SequenceOver += TweenOver;
	}
    #endregion
    
    #region ascolto
    
    public void LevelStart(int p_nLevel){
    	// Only here and after a failed level does the current mission advance past items achieved
    	// earlier.
    	if (p_nLevel <= 0)
    		SetMission();
    	foreach (Achievement a in m_Items){
    		if (a.Mission == m_nMissionCurrent)    			
				a.LevelStart(p_nLevel);
		}
	}
    
	public void LevelOver(bool p_bResult){
		if (!p_bResult) SetMission();
		foreach (Achievement a in m_Items){
    		if (a.Mission == m_nMissionCurrent)
				a.LevelOver(p_bResult);
		}
	}
	
	public void HitResult(Fruit sender)
    {
		foreach (Achievement a in m_Items){
    		if (a.Mission == m_nMissionCurrent)
    			a.HitResult(sender);
		}
	}
	
	/// <summary>
	/// Raised on every change, including cumulative progress, so the save is rewritten each time.
	/// </summary>
	private void Handle_ResultChanged(object sender){
    	ResultsSave();
    	if (((Achievement)sender).Achieved){
			Sounds.Play(Sounds.eGameFx.Achievement);
    		m_SkinAchievement.renderer.material.mainTexture = (Texture)Resources.Load(((Achievement)sender).m_sTexturePreview);
			m_TweenAchievement.SequenceStart(0);
			m_TweenAchievement.renderer.enabled = true;
			if (MissionOver)
			{
				m_TweenLevel.SequenceStart(0);
				m_TweenLevel.renderer.enabled = true;
			}
		}
	}
	
	#endregion
	
	private void TweenOver(TweenUser sender, int loop){
		// Hides whichever popup finished its sequence.
		sender.renderer.enabled = false;
	}
	
	private void ResultsSave(){
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
       	foreach (Achievement i in m_Items)
			sb.Append(i.Value+";");
		PlayerPrefs.SetString("Achievements", CryptoMd5.HashCreate(sb.ToString(), m_sCryptoKey) + sb.ToString());
	}
	
	private void SetMission(){
		// Example: missions 0 (achieved), 1 and 2 (open) give current 1 and max 2; with nothing
		// open, the 999 start value becomes -1.
		m_nMissionCurrent = 999;
		m_nMissionMax = -1;
		foreach (Achievement a in m_Items){
			m_nMissionMax = Mathf.Max(m_nMissionMax, a.Mission);
			if (!a.Achieved)
				m_nMissionCurrent = Mathf.Min(m_nMissionCurrent, a.Mission);
		}
		if (m_nMissionCurrent == 999)
			m_nMissionCurrent = -1;
	}
}
