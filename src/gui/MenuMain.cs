/*
 * Binds the menu's button frames to handlers: the four mode buttons save a mode to PlayerPrefs and
 * raise Exit with the game scene, and Ranking raises Exit with the ranking scene. Achievements
 * swaps this menu for the achievements panel, whose BackToMenu handler, shared with the gallery,
 * hides both and redraws the menu. Start also fills the level dropdown and raises Loaded last.
 */
using UnityEngine;

public class MenuMain : Frame2dManager, SceneSub, SceneSubFc
{
	/// <summary>
	/// Each member is cast to int as an index into m_Frames, so reordering it changes which frame
	/// each handler binds to.
	/// </summary>
	private enum eFrames{
		Title,  Normal,  Blitz,  Survival,  Vs,  Levels,  Achievements,  Ranking
	}
	
	public AchievementsShow m_AchiShow;
	public Gallery m_Gallery;
	public string m_sSceneGame = "Game";
	public string m_sSceneRanking = "Classifica";
	
	public event EventAction<string> Exit;
	public event EventWithoutParams Loaded;
	public event EventAction<string> Exception;
	
	public bool Unloading {
		get { return false; }
	}
	
	public AchievementFactory AF {
		set {
			m_AchiShow.m_Achievements = value;
			m_Gallery.m_Achievements = value;
		}
	}
	
	public FacebookBrag FB {
		set { m_AchiShow.m_Facebook = value; }
	}
	
	#region monobehaviour
	
	private void Start(){
		MapBtnEvent((int)eFrames.Normal, Mode_OnClick);
		MapBtnEvent((int)eFrames.Blitz, Mode_OnClick);
		MapBtnEvent((int)eFrames.Survival, Mode_OnClick);
		MapBtnEvent((int)eFrames.Vs, Mode_OnClick);
		MapBtnEvent((int)eFrames.Achievements, Achievements_OnClick);
		MapBtnEvent((int)eFrames.Ranking, Ranking_OnClick);
		
		m_AchiShow.BackToMenu += Handle_BackToMenu;
		m_Gallery.BackToMenu += Handle_BackToMenu;
		
		FrameDropdownList l_Levels = (FrameDropdownList)m_Frames[(int)eFrames.Levels];
		// One entry per level reached plus one: LevelReached 2 gives the list 1, 2, 3 at indexes 0
		// to 2.
		string[] l_sLevels = new string[PlayerPrefs.GetInt("LevelReached", 0) + 1];
		for (int i=0; i<l_sLevels.Length; i++)
			l_sLevels[i] = (i+1).ToString();
		// A saved start level past the list is clamped to the last index, e.g. startLevel 5 with
		// three entries selects index 2, and the next line stores that value back.
		l_Levels.Init(Mathf.Min(LevelController.startLevel, l_sLevels.Length-1), l_sLevels);
		LevelController.startLevel = l_Levels.Selected;
		l_Levels.ChangedSelection += Levels_ChangedSelection;
		
		Draw = true;
		if (Loaded != null) Loaded(this);
	}
	
	protected override void OnGUI(){
		base.OnGUI();
		((FrameDropdownList)m_Frames[(int)eFrames.Levels]).DrawDropdown();
	}
	
	#endregion
	//eventi
	private void Mode_OnClick(Frame sender){
		LevelController.eMode l_Mode = LevelController.eMode.Normal;
		if (sender == m_Frames[(int)eFrames.Blitz]) l_Mode = LevelController.eMode.Blitz;
		else if (sender == m_Frames[(int)eFrames.Survival]) l_Mode = LevelController.eMode.Survival;
		else if (sender == m_Frames[(int)eFrames.Vs]) l_Mode = LevelController.eMode.Vs;
		PlayerPrefs.SetInt("Mode", (int)l_Mode);
		if (Exit != null) Exit(m_sSceneGame);
	}
	
	private void Levels_ChangedSelection(int p_nLevel){
		LevelController.startLevel = p_nLevel;
	}
	
	private void Achievements_OnClick(Frame sender){
		Draw = false;
		m_AchiShow.Draw = true;
	}
	
	private void Ranking_OnClick(Frame sender){
		if (Exit != null) Exit(m_sSceneRanking);
	}
	
	private void Handle_BackToMenu(object sender){
		m_AchiShow.Draw = false;
		m_Gallery.Draw = false;
		Draw = true;
	}
}
