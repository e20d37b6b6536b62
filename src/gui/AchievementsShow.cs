/*
 * Shows one mission page at a time: its title, up to three achievement images and their completion
 * crowns. Its buttons turn pages, open the Gallery, start a Facebook post or return to the menu.
 * Setting Draw picks the starting page. SetPage then fills the frames from m_Achievements, and
 * SetBtns enables the arrows and the share button for that page.
 */
using UnityEngine;

public class AchievementsShow : Frame2dManager
{
	public event EventWithoutParams BackToMenu;
	
	private enum eFrames{
		Bg,  Numero,  BtnNome,  Recipe1,  Recipe2,  Recipe3,  Recipe1Comp,  Recipe2Comp,  Recipe3Comp,  BtnLeft,  BtnRight,  BtnBack, BtnFb
	}
	
	public AchievementFactory m_Achievements;
	public FacebookBrag m_Facebook;
	
	public Gallery m_Gallery;
	
	public string m_sPathTextures;
	
	private int m_nCurrentPage;
	
	#region monobehaviour
	
	private void Start(){
		MapBtnEvent((int)eFrames.BtnLeft, Arrow_OnClick);
		MapBtnEvent((int)eFrames.BtnRight, Arrow_OnClick);
		MapBtnEvent((int)eFrames.BtnBack, Back_OnClick);
		MapBtnEvent((int)eFrames.BtnNome, Nome_OnClick);
		MapBtnEvent((int)eFrames.BtnFb, Fb_OnClick);
	}
	
	public override bool Draw {
		get { return base.Draw; }
		set {
			// If m_nMissionCurrent is -1, the page opens on m_nMissionMax; otherwise it opens on
			// the current mission. This runs on every assignment, including Draw = false.
			m_nCurrentPage = m_Achievements.m_nMissionCurrent == -1 ? m_Achievements.m_nMissionMax : m_Achievements.m_nMissionCurrent;
			//leggo i dati e riempio la grafica
			SetPage();
			SetBtns();
			base.Draw = value;
		}
	}
	
	protected override void OnGUI(){
		m_Frames[(int)eFrames.Bg].Draw();
		m_Frames[(int)eFrames.Numero].Draw();
		m_Frames[(int)eFrames.BtnNome].Draw();
		m_Frames[(int)eFrames.Recipe1].Draw();
		m_Frames[(int)eFrames.Recipe2].Draw();
		m_Frames[(int)eFrames.Recipe3].Draw();
		// Crown overlays are drawn only for pages up to the current mission, or for every page
		// when it is -1.
		if (m_nCurrentPage <= m_Achievements.m_nMissionCurrent || m_Achievements.m_nMissionCurrent == -1)
		{
			m_Frames[(int)eFrames.Recipe1Comp].Draw();
			m_Frames[(int)eFrames.Recipe2Comp].Draw();
			m_Frames[(int)eFrames.Recipe3Comp].Draw();
		}
		
		if (((FrameBtn2State)m_Frames[(int)eFrames.BtnLeft]).m_State == FrameBtn2State.eState.Normal)
			m_Frames[(int)eFrames.BtnLeft].Draw();
		
		if (((FrameBtn2State)m_Frames[(int)eFrames.BtnRight]).m_State == FrameBtn2State.eState.Normal)
			m_Frames[(int)eFrames.BtnRight].Draw();
		
		if (((FrameBtn2State)m_Frames[(int)eFrames.BtnFb]).m_State == FrameBtn2State.eState.Normal)
			m_Frames[(int)eFrames.BtnFb].Draw();
		
		m_Frames[(int)eFrames.BtnBack].Draw();
	}
	
	#endregion
	//eventi
	private void Arrow_OnClick(object sender){
		Sounds.Play(Sounds.eGameFx.GiraPagina);
		//cambio pagina
		if ((FrameBtn2State)sender == (FrameBtn2State)m_Frames[(int)eFrames.BtnLeft])
			m_nCurrentPage--;
		else
			m_nCurrentPage++;
		// Both arrows share this handler, and the sender picks the direction. Refreshing the
		// buttons disables an arrow once the page reaches 1 or m_nMissionMax.
		SetPage();
		SetBtns();
	}
	
	private void Back_OnClick(object sender){
		Sounds.Play(Sounds.eGameFx.TapX);
		BackToMenu(this);
	}
	
	private void Nome_OnClick(object sender){
		Sounds.Play(Sounds.eGameFx.TapX);
		// Draw must be set before CurrentAchievement, because the Gallery's Draw setter resets the
		// achievement to 1.
		m_Gallery.Draw = true;
		m_Gallery.CurrentAchievement = m_nCurrentPage;
		Draw = false;
	}
	
	private void Fb_OnClick(object sender){
		Sounds.Play(Sounds.eGameFx.TapX);
		// Fb_Sent removes itself once the post is done, so a later click does not add a second
		// handler and raise BackToMenu twice.
		m_Facebook.FacebookDone += Fb_Sent;
		m_Facebook.Draw = true;
		m_Facebook.MessageMission(m_nCurrentPage);
		Draw = false;
	}
	
	private void Fb_Sent(object sender){
		m_Facebook.FacebookDone -= Fb_Sent;
		BackToMenu(this);
	}
	
	public void SetPage(int p_nPage){
		m_nCurrentPage = p_nPage;
		SetPage();
		SetBtns();
	}
	
	#region metodi
	
	/// <summary>
	/// The slots are cleared first so that a page with fewer than three achievements does not keep
	/// images from the previous page.
	/// </summary>
	private void SetPage(){
		((FrameTxtImg)m_Frames[(int)eFrames.Numero]).m_Text = m_nCurrentPage.ToString();

		((FrameTxtImg)m_Frames[(int)eFrames.BtnNome]).m_Text = Localization.Text("AchiTitle"+m_nCurrentPage.ToString());
		//azzero le texture
		for (int i=0; i<3; i++){
			((FrameTxtImg)m_Frames[(int)eFrames.Recipe1+i]).m_Style.normal.background = null;
			((FrameTxtImg)m_Frames[(int)eFrames.Recipe1Comp+i]).m_Style.normal.background = null;
		}
		// n counts matches in m_Items order and selects the slot. After three matches the loop
		// stops, so a fourth achievement with the same Mission is not shown.
		int n=0;
		foreach (Achievement a in m_Achievements.m_Items){
			if (a.Mission == m_nCurrentPage)
			{
				// Unlocked pages show each achievement's image, plus a crown when it is Achieved.
				// Later pages show the locked image instead.
				if (m_nCurrentPage <= m_Achievements.m_nMissionCurrent || m_Achievements.m_nMissionCurrent == -1){
					((FrameTxtImg)m_Frames[(int)eFrames.Recipe1+n]).m_sTexture = a.m_sTexture;
					((FrameTxtImg)m_Frames[(int)eFrames.Recipe1Comp+n]).m_sTexture = a.Achieved ? (m_sPathTextures+"Corona") : string.Empty;
				} else {
					((FrameTxtImg)m_Frames[(int)eFrames.Recipe1+n]).m_sTexture = m_sPathTextures + "Obiettivi/Obiettivi_Locked";
				}
				++n;
				if (n == 3)
					break;
			}
		}
		MemoryUse();
	}
	
	/// <summary>
	/// Example with m_nMissionCurrent 4: pages 1 to 3 enable the share button, while page 4 keeps
	/// it disabled even though OnGUI already draws its crowns.
	/// </summary>
	private void SetBtns(){
		((FrameBtn2State)m_Frames[(int)eFrames.BtnLeft]).m_State = m_nCurrentPage ==1 ? FrameBtn2State.eState.Disabled : FrameBtn2State.eState.Normal;
		((FrameBtn2State)m_Frames[(int)eFrames.BtnRight]).m_State = m_nCurrentPage ==m_Achievements.m_nMissionMax ? FrameBtn2State.eState.Disabled : FrameBtn2State.eState.Normal;
		((FrameBtn2State)m_Frames[(int)eFrames.BtnFb]).m_State = m_Achievements.m_nMissionCurrent == -1 || m_nCurrentPage < m_Achievements.m_nMissionCurrent ? FrameBtn2State.eState.Normal : FrameBtn2State.eState.Disabled;
	}
	#endregion
}
