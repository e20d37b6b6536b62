/*
 * Pages through missions, showing each mission's art once it is unlocked and a locked image
 * otherwise. After a pause the navigation buttons fade out and are disabled. An invisible
 * full-screen button then brings them back. FixedUpdate drives that timer and SetBtns restarts it.
 * AchievementOnClick passes the current index to AchievementsShow.
 */
using UnityEngine;

public class Gallery : Frame2dManager
{
	private enum eFrames{
		Bg=0,  Show,  Invisible, Left,  Right,  Back,  Achievement
	}
	
	public event EventWithoutParams BackToMenu;
	
	public AchievementFactory m_Achievements;
	public AchievementsShow m_AchiShow;

	public TweenUser[] m_TweenBtns;
	
	private int m_nCurrentAchievement;
	
	private float m_nTimeToDisappearCurrent;
	private float m_nTimeToDisappear = 2.0f;
	private float m_nTimeToDisappearFade = 2.0f;
	
	#region monobehaviour
	
	protected void Start(){
			Tween tweenTemp;
			Tween tweenTemp2;
			// Each button gets two sequences. Sequence 0 fades alpha to 0 over
			// m_nTimeToDisappearFade, and sequence 1 restores alpha to 1 in 0.1 seconds. The
			// ignore flags leave the three colour channels untouched.
			foreach (TweenUser tweenBtn in m_TweenBtns){
				tweenTemp = new TweenFrameColor();
				tweenTemp2 = new TweenFrameColor();
				tweenTemp.Init(new float[4]{1f,1f,1f,0.0f}, TweenEase.eFunction.Linear, m_nTimeToDisappearFade, 0.0f, Tween.eTransform.Absolute);
				tweenTemp.SetIgnoredData(new bool[4]{true,true,true,false});
				tweenTemp2.Init(new float[4]{1f,1f,1f,1f}, TweenEase.eFunction.Linear, 0.1f, 0f, Tween.eTransform.Absolute);
				tweenTemp2.SetIgnoredData(new bool[4]{true,true,true,false});
				tweenBtn.AddTween(tweenTemp, 0);
				tweenBtn.AddTween(tweenTemp2, 1);
				}
		
		((FrameBtn)m_Frames[(int)eFrames.Left]).OnClick += LeftOnClick;
		((FrameBtn)m_Frames[(int)eFrames.Right]).OnClick += RightOnClick;
		((FrameBtn)m_Frames[(int)eFrames.Back]).OnClick += BackOnClick;
		((FrameBtn)m_Frames[(int)eFrames.Achievement]).OnClick += AchievementOnClick;
		((FrameBtn)m_Frames[(int)eFrames.Invisible]).OnClick += InvisibleOnClick;
		
		Draw = false;
	}
	
	public override bool Draw {
		get { return base.Draw; }
		set {
			// Opening always starts at achievement 1, so a caller that wants another index must
			// set CurrentAchievement after Draw.
			if (value)	CurrentAchievement = 1;
			base.Draw = value;
		}
	}

	public int CurrentAchievement {
		get { return m_nCurrentAchievement; }
		set {
			m_nCurrentAchievement = value;
			((FrameBtn)m_Frames[(int)eFrames.Achievement]).m_LocalizedString = "AchiTitle"+m_nCurrentAchievement.ToString();
			((FrameBtn)m_Frames[(int)eFrames.Achievement]).UpdateText();
			// The comparison is strict: with m_nMissionCurrent 3, arts 1 and 2 are shown and art 3
			// is locked.
			if (m_Achievements.m_nMissionCurrent == -1 || m_Achievements.m_nMissionCurrent > m_nCurrentAchievement)
				((FrameTxtImg)m_Frames[(int)eFrames.Show]).m_sTexture = "Missions/Arts/Art"+m_nCurrentAchievement.ToString();
			else
				((FrameTxtImg)m_Frames[(int)eFrames.Show]).m_sTexture = "Missions/Arts/ArtLocked";
			((FrameTxtImg)m_Frames[(int)eFrames.Show]).MemoryUse();
			SetBtns();
		}
	}
	
	/// <summary>
	/// m_nTimeToDisappearCurrent runs from m_nTimeToDisappear down to 0, where the fade starts,
	/// then on to -m_nTimeToDisappearFade, where the buttons are disabled. With both at 2 seconds,
	/// the buttons are gone 4 seconds after the last SetBtns.
	/// </summary>
	protected void FixedUpdate(){
		if (!Draw) return;
		if (m_nTimeToDisappearCurrent > 0){
			m_nTimeToDisappearCurrent -= Time.fixedDeltaTime;
			if (m_nTimeToDisappearCurrent <= 0)
				foreach (TweenUser tweenBtn in m_TweenBtns){
					tweenBtn.SequenceStart(0);
				}
		} else if (m_nTimeToDisappearCurrent > -m_nTimeToDisappearFade) {
			m_nTimeToDisappearCurrent -= Time.fixedDeltaTime;
			if (m_nTimeToDisappearCurrent <= -m_nTimeToDisappearFade){
				foreach (FrameTxtImg f1 in m_Frames){
					if (f1 is FrameBtn2State)
						((FrameBtn2State)f1).State = FrameBtn2State.eState.Disabled;
				}
				((FrameBtn2State)m_Frames[(int)eFrames.Invisible]).State = FrameBtn2State.eState.Normal;
			}
		}
	}
	
    #endregion
     
	private void LeftOnClick(Frame sender){
		Sounds.Play(Sounds.eGameFx.GiraPagina);
		CurrentAchievement--;
	}
	
	private void RightOnClick(Frame sender){
		Sounds.Play(Sounds.eGameFx.GiraPagina);
		CurrentAchievement++;
	}
	
	private void BackOnClick(Frame sender){
		Sounds.Play(Sounds.eGameFx.TapX);
		BackToMenu(this);
	}
	
	private void InvisibleOnClick(Frame sender){
		SetBtns();
	}

	private void AchievementOnClick(Frame sender){
		Draw = false;
		// Draw is set first because the AchievementsShow Draw setter picks its own page. SetPage
		// then overrides that page with this index.
		m_AchiShow.Draw = true;
		m_AchiShow.SetPage(m_nCurrentAchievement);
	}
		
	private void SetBtns(){
		// Restarting the countdown and the alpha-restore sequence keeps the buttons visible for
		// another full delay after any navigation.
		m_nTimeToDisappearCurrent = m_nTimeToDisappear;
		foreach (TweenUser tweenBtn in m_TweenBtns){
			tweenBtn.SequenceStop(0);
			tweenBtn.SequenceStart(1);
		}
		((FrameBtn2State)m_Frames[(int)eFrames.Left]).State = CurrentAchievement ==1 ? FrameBtn2State.eState.Disabled : FrameBtn2State.eState.Normal;
		((FrameBtn2State)m_Frames[(int)eFrames.Right]).State = CurrentAchievement ==m_Achievements.m_nMissionMax ? FrameBtn2State.eState.Disabled : FrameBtn2State.eState.Normal;
		
		((FrameBtn2State)m_Frames[(int)eFrames.Achievement]).State = FrameBtn2State.eState.Normal;
		((FrameBtn2State)m_Frames[(int)eFrames.Back]).State = FrameBtn2State.eState.Normal;
		((FrameBtn2State)m_Frames[(int)eFrames.Invisible]).State = FrameBtn2State.eState.Disabled;
	}
}
