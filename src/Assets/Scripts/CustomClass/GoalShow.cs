/*
 * Shows the level goal panel (fruits to hit and to avoid, badges and the level number), then
 * reports GoalShowDone. GoalShowStart fills the fruit frames from a ';' list and sets Draw to
 * true. The Draw setter starts each frame's reveal sequence, plays a jingle and arms a click
 * delay. The panel ends either on a background click after 1.5 seconds or when FixedUpdate counts
 * down the jingle's returned value. Frames are addressed by eFrames position, so m_Frames must
 * follow that order.
 */
using UnityEngine;
using System.Collections;

public class GoalShow:Frame2dManager {
	/// <summary>
	/// One TweenUser per frame, at the same index as m_Frames; null for frames without one.
	/// </summary>
	private TweenUser[] m_Tweens;
	
	public event EventWithoutParams GoalShowDone;
	
	private enum eFrames {
		Background,
		FruttoOk1,
		FruttoOk2,
		FruttoNo1,
		FruttoNo2,
		BollinoPL1,
		BollinoPL2,
		BollinoOk1,
		BollinoOk2,		
		BollinoNo1,
		BollinoNo2,
		TextLevel,
		TextLevelNumber
	}		

	public string m_sPathImages;
	public string m_sImageQuestionMark;
	
	/// <summary>
	/// Sequence 0 is the hidden pose: fruits shrunk by half, badges transparent and shifted
	/// sideways. Sequence 1 is the reveal, and Draw picks between the two.
	/// </summary>
	void Start () {
		((FrameBtn)m_Frames[(int)eFrames.Background]).OnClick+=new FrameEvent(PictureOnClick);
		m_Tweens = new TweenUser[m_Frames.Length];		
		
		for(int l_nPicture=0;l_nPicture<m_Frames.Length;l_nPicture++){			
			m_Tweens[l_nPicture] = m_Frames[l_nPicture].GetComponent(typeof(TweenUser)) as TweenUser;
		}			
		
		// Index i walks the four fruit frames FruttoOk1..FruttoNo2 and the four badges
		// BollinoOk1..BollinoNo2 in step.
		for(int l_nFrameIndex = 0;l_nFrameIndex <4;l_nFrameIndex ++){
		
			var TweenFrameSize1 = new TweenFrameSize();				
			var TweenFrameSize2 = new TweenFrameSize();				
			TweenFrameSize1.Init(new float[]{-.5f,-.5f},TweenEase.eFunction.Linear,.01f,0,Tween.eTransform.Proportional);						
			// Each fruit pops in 0.1 later than the one before; for example, the fourth uses 1.1
			// and 0.3.
			TweenFrameSize2.Init(new float[]{1f,1f},TweenEase.eFunction.OutBounce,0.8f+(0.1f*l_nFrameIndex),(0.1f*l_nFrameIndex),Tween.eTransform.Proportional);			
			m_Tweens[l_nFrameIndex+(int)eFrames.FruttoOk1].AddTween(TweenFrameSize1,0);				
			m_Tweens[l_nFrameIndex+(int)eFrames.FruttoOk1].AddTween(TweenFrameSize2,1);				
				
			var TweenFrameColor1 = new TweenFrameColor();				
			var TweenFrameColor2 = new TweenFrameColor();
			TweenFrameColor1.Init(new float[]{1f,1f,1f,0f},TweenEase.eFunction.Linear,.01f,0,Tween.eTransform.Absolute);						
			TweenFrameColor2.Init(new float[]{1f,1f,1f,1f},TweenEase.eFunction.Linear,0.3f,1f,Tween.eTransform.Absolute);			
			m_Tweens[l_nFrameIndex+(int)eFrames.BollinoOk1].AddTween(TweenFrameColor1,0);				
			m_Tweens[l_nFrameIndex+(int)eFrames.BollinoOk1].AddTween(TweenFrameColor2,1);
			
				
			var TweenFramePosition1 = new TweenFramePosition();				
			var TweenFramePosition2 = new TweenFramePosition();									
			// Ok badges (i 0 and 1) start 50 to the left and No badges 50 to the right, doubled to
			// 100 when the screen width exceeds 400. Each then slides back by the same amount.
			float l_nTable = l_nFrameIndex<2 ?  -50:50;
			if(Camera.main.GetScreenWidth()>400) l_nTable*=2;
			TweenFramePosition1.Init(new float[]{l_nTable,0},TweenEase.eFunction.Linear,.01f,0,Tween.eTransform.Relative);						
			TweenFramePosition2.Init(new float[]{-l_nTable,0},TweenEase.eFunction.Linear,0.2f,1f,Tween.eTransform.Relative);			
			m_Tweens[l_nFrameIndex+(int)eFrames.BollinoOk1].AddTween(TweenFramePosition1,0);				
			m_Tweens[l_nFrameIndex+(int)eFrames.BollinoOk1].AddTween(TweenFramePosition2,1);
		}
		
		foreach(TweenUser l_Obj in m_Tweens){
            if (l_Obj != null)
              l_Obj.SequenceStart(0);
		}
		
		// Goes through the setter, so the panel starts hidden with every tween back on sequence 0.
		Draw = false;
	}
	public override bool Draw{
		get {
			return base.Draw;
		}
		// Any playing sound stops first. On show, the jingle's return value becomes the auto-close
		// countdown.
		set{
			Sounds.Stop();
			foreach(TweenUser l_Obj in m_Tweens){
                if (l_Obj != null)
                    l_Obj.SequenceStart(value?1:0);
			}
			if(value){
				m_nTimeToTurnOff = Sounds.Play(Sounds.eGameFx.StacchettoObiettivi);		
				StartCoroutine(WaitToActivateBtn());
			}
			base.Draw=value;
			// Clicks are blocked on every change; only WaitToActivateBtn re-enables them, 1.5
			// seconds after a show.
			m_bReactToPictureClick=false;
			
		}
	}
	
	private float m_nTimeToTurnOff;
	private bool m_bReactToPictureClick;
	
	
	private void PictureOnClick(object sender){					
		if(m_bReactToPictureClick){			
			GoalShowDone(this);
		}
	}		
	
	/// <summary>
	/// Background and all four fruit frames are drawn each time, even with empty textures. Badges
	/// appear only for fruits that received a texture, and Vs mode shows the two player badges in
	/// place of the Ok/No badges and level text.
	/// </summary>
	protected override void OnGUI () {
		for(int l_nFrame=(int)eFrames.Background;l_nFrame<=(int)eFrames.FruttoNo2;l_nFrame++){
			m_Frames[l_nFrame].Draw();
		}
		if(m_Mode==LevelController.eMode.Vs){
			m_Frames[(int)eFrames.BollinoPL1].Draw();
			m_Frames[(int)eFrames.BollinoPL2].Draw();
		}
		else{
			m_Frames[(int)eFrames.BollinoOk1].Draw();
			if(((FrameTxtImg)m_Frames[(int)eFrames.FruttoOk2]).m_sTexture!=string.Empty) m_Frames[(int)eFrames.BollinoOk2].Draw();
			if(((FrameTxtImg)m_Frames[(int)eFrames.FruttoNo1]).m_sTexture!=string.Empty) m_Frames[(int)eFrames.BollinoNo1].Draw();
			if(((FrameTxtImg)m_Frames[(int)eFrames.FruttoNo2]).m_sTexture!=string.Empty) m_Frames[(int)eFrames.BollinoNo2].Draw();		
			m_Frames[(int)eFrames.TextLevel].Draw();
			m_Frames[(int)eFrames.TextLevelNumber].Draw();
		}				
	}	
	
	private LevelController.eMode m_Mode;
	
	void FixedUpdate(){		
		if(Draw==false)
			return;	
		// Counts down only while shown. Once it reaches zero, GoalShowDone is raised on every
		// fixed step until Draw becomes false.
		m_nTimeToTurnOff -= Time.fixedDeltaTime;	
		if(m_nTimeToTurnOff <=0 ){
			GoalShowDone(this);
		}
	}
	
	IEnumerator WaitToActivateBtn(){
    	yield return new WaitForSeconds(1.5f);
        m_bReactToPictureClick = true;
	}
	
	/// <summary>
	/// p_sShow is a ';' list: entries containing "OK" are fruits to hit, the rest fruits to avoid.
	/// The level number is shown one-based as p_nLevel+1.
	/// </summary>
	public void GoalShowStart(string p_sShow,LevelController.eMode p_Mode,int p_nLevel){
		m_Mode = p_Mode;
		var l_sImgs = p_sShow.Split(';');
			
		((FrameTxtImg)m_Frames[(int)eFrames.FruttoOk1]).m_sTexture = string.Empty;
		((FrameTxtImg)m_Frames[(int)eFrames.FruttoOk2]).m_sTexture = string.Empty;
		((FrameTxtImg)m_Frames[(int)eFrames.FruttoNo1]).m_sTexture = string.Empty;
		((FrameTxtImg)m_Frames[(int)eFrames.FruttoNo2]).m_sTexture = string.Empty;
		((FrameTxtImg)m_Frames[(int)eFrames.TextLevelNumber]).m_Text = (p_nLevel+1).ToString();
		FrameTxtImg l_Img = null;
		// An OK entry fills FruttoOk1 if it is empty, else FruttoOk2, so a third OK entry
		// overwrites FruttoOk2; the No slots work the same way. The last two characters are
		// dropped to get the image name, so "PearOK" becomes m_sPathImages + "Pear".
		foreach(string l_sImg in l_sImgs){
			if(l_sImg==string.Empty){
				continue;
			}			
			if(l_sImg.Contains("OK")){
				if(((FrameTxtImg)m_Frames[(int)eFrames.FruttoOk1]).m_sTexture==string.Empty)
					l_Img = ((FrameTxtImg)m_Frames[(int)eFrames.FruttoOk1]);
				else
					l_Img = ((FrameTxtImg)m_Frames[(int)eFrames.FruttoOk2]);						
			}
			else{
				if(((FrameTxtImg)m_Frames[(int)eFrames.FruttoNo1]).m_sTexture==string.Empty)
					l_Img = ((FrameTxtImg)m_Frames[(int)eFrames.FruttoNo1]);
				else
					l_Img = ((FrameTxtImg)m_Frames[(int)eFrames.FruttoNo2]);	
			}					
			l_Img.m_sTexture =  m_sPathImages+ l_sImg.Remove(l_sImg.Length-2);	
			// From level index 15, a slot is replaced by the question mark: Ok2 on even levels,
			// No2 on odd ones. Above 20, slot 1 of the same group is hidden too; for example,
			// index 22 hides both Ok fruits.
			if(p_nLevel>14 && p_nLevel %2 ==0 && l_Img==((FrameTxtImg)m_Frames[(int)eFrames.FruttoOk2]))
				l_Img.m_sTexture =  m_sPathImages+m_sImageQuestionMark;	
			if(p_nLevel>14 && p_nLevel %2 ==1 && l_Img==((FrameTxtImg)m_Frames[(int)eFrames.FruttoNo2]))
				l_Img.m_sTexture = m_sPathImages+m_sImageQuestionMark;	
			if(p_nLevel>20 && p_nLevel %2 ==0 && l_Img==((FrameTxtImg)m_Frames[(int)eFrames.FruttoOk1]))
				l_Img.m_sTexture = m_sPathImages+m_sImageQuestionMark;	
			if(p_nLevel>20 && p_nLevel %2 ==1 && l_Img==((FrameTxtImg)m_Frames[(int)eFrames.FruttoNo1]))
				l_Img.m_sTexture = m_sPathImages+m_sImageQuestionMark;	
			                           		
		}		
		Draw=true;
	}
}
