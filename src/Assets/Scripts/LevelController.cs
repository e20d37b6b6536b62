/*
 * Runs one game scene. LevelData holds a level's tuning read from tab-separated text lines, and
 * LevelController drives the level life cycle. GameStart picks a level number, and LevelStart
 * builds that level and either plays it at once or waits for the goal popup, whose done event
 * leads to LevelPlay. While m_bPlaying is set, FixedUpdate asks both spawners for a type on each
 * tick and creates fruits or bonuses whose hit and explode events feed the score manager. The
 * score manager's LevelComplete and GameOver events end the level through LevelOver, which clears
 * the table and opens the end popups after a short delay that guards their buttons.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;
using System.Globalization;
public class LevelData	//It has to match what's declared in Levels.txt
{
	public int Goal;
	public int FruitsPerWave;
	public float SpawnTime;
	public float TimeBetweenWaves;
	public float TimeToExplode;
	/// <summary>
	/// Both arrays are indexed by the integer value of Fruit.eType, so an index of 9 or more read
	/// from the input throws.
	/// </summary>
	public int[] Probability = new int[9];
	public bool[] Ok = new bool[9];

	public LevelData()
	{
		
	}
	/// <summary>
	/// Lists only the fruit types with a nonzero probability, each as the type name followed by OK
	/// or NO and a semicolon. If every probability is zero, the result is an empty string.
	/// </summary>
	public string OkDescr
	{
		get
		{
			string sRes = string.Empty;
			for (int i = 0; i < Probability.Length; i++)
			{
				if (Probability[i] != 0)
				{
					sRes += ((Fruit.eType)i).ToString() + (Ok[i]? "OK" : "NO") + ";";
				}
			}
			return sRes;
		}
	}
	/// <summary>
	/// Column indices into a tab-split level line; column 0 is never read.
	/// </summary>
	enum eData
	{
		Comment			= 0x0,
		Goal			= 0x1,
		SpawnTime		= 0x2,
		FruitsPerWave	= 0x3,
		TimeBetweenWaves= 0x4,
		TimeToExplode	= 0x5
	}
	/// <summary>
	/// Replaces Probability and Ok with fresh arrays, so a level's fruit lines must be applied
	/// after this call. Floats are parsed with the invariant culture, so a dot decimal works on any
	/// device locale, while the ints use the current culture. A short or malformed line throws.
	/// </summary>
	public void FromFileLevelStudy(string p_sInput)
	{
		string[] sLines = p_sInput.Split('\t');
		this.Probability = new int[9];
		this.Ok = new bool[9];
		this.Goal = int.Parse(sLines[(int)eData.Goal]);
		this.SpawnTime = float.Parse(sLines[(int)eData.SpawnTime], CultureInfo.InvariantCulture);
		this.FruitsPerWave = int.Parse(sLines[(int)eData.FruitsPerWave]);
		this.TimeBetweenWaves = float.Parse(sLines[(int)eData.TimeBetweenWaves], CultureInfo.InvariantCulture);
		this.TimeToExplode = float.Parse(sLines[(int)eData.TimeToExplode], CultureInfo.InvariantCulture);
	}
	/// <summary>
	/// Column 1 is the fruit type index, column 2 its probability and column 3 True or False for
	/// Ok. For example "x\t3\t20\tTrue" sets Probability[3] to 20 and Ok[3] to true. A later line
	/// with the same index overwrites the earlier one.
	/// </summary>
	public void FromFileFruitStudy(string p_sInput)
	{
		string[] sLines = p_sInput.Split('\t');
		this.Probability[int.Parse(sLines[1])] = int.Parse(sLines[2]);
		this.Ok[int.Parse(sLines[1])] = bool.Parse(sLines[3]);
	}
}

public class LevelController : MonoBehaviour
{
	static public int startLevel = 0;

	/// <summary>
	/// Controls all the game events, input and output from other classes whithin the Game Scene.
	/// </summary>
	public Button3d m_PauseBtn;
	public Frame2dManager m_ScreenPause;
	public Frame2dManagerWithTweens m_ScreenEnd;
	public Frame2dManagerWithTweens m_ScreenEndVs;
	public Frame2dManagerWithTweens m_ScreenEndLevel;
	public LevelBuilder	m_Builder;
	public EffectManager m_Effects;
	public ScoreManager	m_Score;
	public GoalShow m_GoalShow;
	public string m_sPathTextures;
	public FacebookBrag m_ScreenFacebook;
	public AchievementFactory m_Achievements;

	/// <summary>
	/// The non-Normal modes are negative, so GameStart passes the mode value itself to the builder
	/// as the level number.
	/// </summary>
	public enum eMode
	{
		Tutorial	= -4,
		Survival	= -3,
		Vs			= -2,
		Blitz		= -1,
		Normal		= 0
	};
	private eMode			m_Mode;
	private int 			m_nCurrentLevel;
	private LevelData 		m_LevelData;
	private bool 			m_bPlaying;
	private FruitSpawner	m_SpawnerFruits = new FruitSpawner();
	private BonusSpawner	m_SpawnerBonus  = new BonusSpawner();
	/// <summary>
	/// Seconds left before the end-screen buttons respond. LevelOver sets it to 0.75 and
	/// FixedUpdate counts it down.
	/// </summary>
	private float 			m_nTimeToWaitForPopups;

	public event EventWithoutParams	GameOver;
	public event EventWithoutParams GameQuit;

	/// <summary>
	/// The end screens are closed without animation, so the scene starts with them hidden.
	/// </summary>
	void Start()
	{
		m_PauseBtn.OnClick += Handle_PauseClick;
		m_ScreenPause.MapBtnEvent((int)Frame2dManager.MainFrameSons.Btn2, Handle_ContinueClick);
		m_ScreenPause.MapBtnEvent((int)Frame2dManager.MainFrameSons.Btn3, Handle_QuitClick);
		m_ScreenEnd.MapBtnEvent((int)Frame2dManager.MainFrameSons.Btn2, Handle_FacebookClick);

		if(Defines.PREMIUM){
			m_ScreenEnd.m_Frames[(int)Frame2dManager.MainFrameSons.Btn2].enabled = false;
		}
		m_ScreenEnd.MapBtnEvent((int)Frame2dManager.MainFrameSons.Btn3,  Handle_EndGameClick);
		m_ScreenEnd.MapBtnEvent((int)Frame2dManager.MainFrameSons.Btn4,  Handle_RestartClick);
		m_ScreenEndVs.MapBtnEvent((int)Frame2dManager.MainFrameSons.Btn2,  Handle_RestartClick);
		m_ScreenEndVs.MapBtnEvent((int)Frame2dManager.MainFrameSons.Btn3,  Handle_EndGameClick);
		m_ScreenEndLevel.MapBtnEvent((int)Frame2dManager.MainFrameSons.Btn2, Handle_EndLevelClick);
		m_GoalShow.GoalShowDone += Handle_GoalShow;
		m_Score.LevelComplete += Handle_LevelComplete;
		m_Score.GameOver += Handle_GameOver;
		m_ScreenEnd.CloseFast();
		m_ScreenEndLevel.CloseFast();
		m_ScreenEndVs.CloseFast();
	}
	public void GameStart(eMode p_Mode)
	{
		m_Mode = p_Mode;
		m_Score.GameStart(m_Mode);
		// Normal mode starts at the static startLevel, and other modes build level (int)mode, so
		// Blitz builds level -1.
		if(m_Mode == eMode.Normal)	LevelStart(LevelController.startLevel);
		else	LevelStart((int)m_Mode);
	}
	void LevelStart(int p_nLevel)
	{
		if(m_Mode == eMode.Normal)
		{
			// Only Normal mode saves progress, and a lower level never lowers the stored value.
			int iLevelReached = PlayerPrefs.GetInt("LevelReached",0);
			if(p_nLevel>iLevelReached) PlayerPrefs.SetInt("LevelReached",p_nLevel);
		}
		m_nCurrentLevel = p_nLevel;
		m_LevelData = m_Builder.LevelBuild(m_nCurrentLevel);
		// Blitz and Survival skip the goal popup. Other modes continue through GoalShowDone, then
		// Handle_GoalShow, then LevelPlay.
		if(m_Mode == eMode.Blitz || m_Mode == eMode.Survival)
		{
			LevelPlay();
		}
		else
		{
			m_GoalShow.GoalShowStart(m_LevelData.OkDescr, m_Mode, m_nCurrentLevel);
		}
	}
	void LevelPlay()
	{
		m_bPlaying = true;
		Sounds.eTracks eTrack = Sounds.eTracks.GameBlitz;
		// The int overload of Random.Range excludes its maximum, so Normal mode picks track value
		// 1 or 2.
		if(m_Mode == eMode.Normal)	eTrack = (Sounds.eTracks)UnityEngine.Random.Range(1, 3);
		Sounds.Play(eTrack);
		// Only Normal mode passes a goal; Vs and Tutorial both fall through to LevelStartVsBlitz.
		if(m_Mode == eMode.Normal)			m_Score.LevelStart(m_nCurrentLevel, m_LevelData.Goal);
		else if(m_Mode == eMode.Survival)	m_Score.LevelStartSurvival();
		else								m_Score.LevelStartVsBlitz();
		m_SpawnerFruits.Init(m_LevelData, m_Mode);
		m_SpawnerBonus.Init(m_LevelData, m_Mode);
		m_Achievements.LevelStart(m_nCurrentLevel);
		Interface3d = true;
	}

	/// <summary>
	/// The pause button's visibility doubles as the in-play flag. Hiding it also resets effects.
	/// </summary>
	public bool Interface3d
	{
		get{ return m_PauseBtn.gameObject.renderer.enabled; }
		set
		{
			m_PauseBtn.gameObject.renderer.enabled = value;
			if(!value )	m_Effects.ResetFx();
		}
	}
	void Handle_EndGameClick (object sender)
	{
		// Solo si no estan los pop ups abiertos.
		if (m_nTimeToWaitForPopups > 0.0) return;
		
		m_Score.ResetVs();
		m_Score.TurnOffInterface();
		m_ScreenEnd.Draw = false;
		m_ScreenEndVs.Draw = false;
		// GameOver is raised without a null check, so a listener has to be subscribed before the
		// end screens are used.
		GameOver(this);
	}
	void Handle_FacebookClick (object sender)
	{
		if (m_nTimeToWaitForPopups > 0.0) return;
		m_ScreenEnd.Draw = false;
		// FacebookDone unsubscribes itself, so repeated brags don't stack handlers.
		m_ScreenFacebook.FacebookDone += FacebookDone;
		m_ScreenFacebook.Draw = true;
		m_ScreenFacebook.MessageScore(m_nCurrentLevel, m_Score.Score1);
	}
	void Handle_RestartClick (object sender)
	{
		if (m_nTimeToWaitForPopups > 0.0) return;
		m_ScreenEnd.Draw = false;
		m_ScreenEndVs.Draw = false;
		Sounds.Stop();
		// Rerunning GameStart with the same mode also resets the score through m_Score.GameStart.
		GameStart(m_Mode);
	}
	void Handle_EndLevelClick(object sender)
	{
		if (m_nTimeToWaitForPopups > 0.0) return;
		m_ScreenEndLevel.Draw = false;
		// Progress for the next level is recorded inside LevelStart.
		LevelStart(m_nCurrentLevel + 1);
	}
	void GcScoreReportFinished(string p_sMsg)
	{
		Debug.Log("Report Score success " + p_sMsg);
	}

	void GcScoreReportFailed(string p_sMsg)
	{
		Debug.Log("Report Score failed " + p_sMsg);
	}

	void FacebookDone (object sender)
	{
		m_ScreenFacebook.FacebookDone -= FacebookDone;
		m_Score.TurnOffInterface();
		GameOver(this);
	}
	void Handle_PauseClick (object sender)
	{
		StartPause();
	}
	void Handle_QuitClick (Frame sender)
	{
		m_ScreenPause.Draw = false;
		m_bPlaying = false;
		m_Score.GameStop();
		m_Score.TurnOffInterface();
		// Tutorial Achievement
		m_Achievements.LevelOver(false);
		// Restores normal time, which StartPause had set to zero, before leaving.
		Time.timeScale = 1.0f;
		Sounds.Play(Sounds.eGameFx.TapContinue);
		m_Effects.ResetFx();
		ClearMemory();

		// Unlike GameOver, this event is checked for listeners before it is raised.
		if(GameQuit != null) 
		GameQuit(this);
	}
	void Handle_ContinueClick (Frame sender)
	{
		Sounds.Pause(false);
		Time.timeScale = 1.0f;
		Sounds.Play(Sounds.eGameFx.TapContinue);
		m_ScreenPause.Draw = false;
		Interface3d = true;
	}
	void OnApplicationPause(bool p_bPause)
	{
		// Pauses only while the in-play interface is visible, so a system pause during a popup or
		// an existing pause does nothing.
		if(Interface3d && p_bPause)	StartPause();
	}
	void StartPause()
	{
		Sounds.Pause(true);
		// A time scale of zero stops FixedUpdate, which freezes the spawners and the popup
		// countdown until Continue or Quit restores it.
		Time.timeScale = 0.0f;
		m_ScreenPause.Draw = true;
		Interface3d = false;
	}
	void Handle_GoalShow (object sender)
	{
		m_GoalShow.Draw = false;
		LevelPlay();
	}
	void Handle_FruitHit (object sender)
	{
		// Ignores events from objects that fire after the level has ended.
		if(!m_bPlaying) return;
		m_Score.FruitHit((Fruit)sender);
		// Tutorial Achievement
		if(m_Mode != eMode.Vs) m_Achievements.HitResult((Fruit)sender);
	}
	void Handle_BonusHit(object sender)
	{
		if(!m_bPlaying) return;
		m_Score.BonusHit((Bonus)sender);
	}
	void Handle_FruitExploded (object sender)
	{
		if(!m_bPlaying) return;
		m_Score.FruitExplode((Fruit)sender);
	}
	void Handle_LevelComplete (object sender)
	{
		LevelOver(true);
	}
	void Handle_GameOver (object sender)
	{
		LevelOver(false);
	}
	private void FixedUpdate()
	{
		// The countdown runs before the playing check because it matters only after LevelOver has
		// stopped play.
		if (m_nTimeToWaitForPopups > 0.0) {
			m_nTimeToWaitForPopups -= Time.fixedDeltaTime;
		}

		if(!m_bPlaying) return;
		Fruit.eType fruit = m_SpawnerFruits.TimePasses(Time.fixedDeltaTime);
		// Any means the spawner produced nothing on this tick.
		if(fruit != Fruit.eType.Any)
		{
			NewFruit(fruit);
		}
		Bonus.eType bonus = m_SpawnerBonus.TimePasses(Time.fixedDeltaTime);
		if(bonus != Bonus.eType.Any)
		{
			NewBonus(bonus);
		}
	}
	void  NewFruit(Fruit.eType p_Type)
	{
		Fruit f = m_Builder.NewFruit(p_Type);
		f.m_bOk = m_LevelData.Ok[(int)f.m_Type];
		f.TimeToExplode = m_LevelData.TimeToExplode;
		if(!f.m_bOk && m_Mode != eMode.Vs)
		{
			//Wrong Fruits don't explode, they eventually disappear.
			f.MustExplode = false;
			// For example, a 4-second fuse becomes 3.4 seconds. In Vs mode wrong fruits keep the
			// normal fuse and still explode.
			f.TimeToExplode *= 0.85f;
		}
		f.Hit += Handle_FruitHit;
		f.Explode += Handle_FruitExploded;
		f.Hit += m_Effects.TableObjectHit;
		f.Explode += m_Effects.FruitExploded;
	}
	void  NewBonus(Bonus.eType p_Type)
	{
		Bonus b = m_Builder.NewBonus(p_Type);
		// Bonuses last half the fruit fuse, so 4 seconds becomes 2.
		b.TimeToExplode = m_LevelData.TimeToExplode * .5f;
		b.Hit += Handle_BonusHit;
		b.Hit += m_Effects.TableObjectHit;
	}
	void LevelOver(bool p_bResult)
	{
		m_bPlaying = false;
		m_Score.GameStop();
		m_Achievements.LevelOver(p_bResult);
		// A loss resets effects here, and the next line hides the pause button in either case.
		Interface3d = p_bResult;
		m_PauseBtn.gameObject.renderer.enabled = false;
		ClearMemory();

		// Tiempo entre el fin del nivel y el pop up de final que permite abrir el PanelSeleccion de Niveles.
		m_nTimeToWaitForPopups = 0.75f;

		if(p_bResult)
		{
			Sounds.Play(Sounds.eGameFx.LevelClear);
			m_ScreenEndLevel.Draw = true;

			// The interstitial ad shows only in non-premium builds.
			if(!Defines.PREMIUM) Chartboost.CBBinding.showInterstitial(null);
		}
		else
		{
			Sounds.Stop();
			// Mostramos un popup distinto dependiendo del modo de juego.
			switch (m_Mode) 
			{
			
			case eMode.Vs:
				Sounds.Play(Sounds.eGameFx.VsResult);
				((FrameTxtImg)m_ScreenEndVs.m_Frames[4]).m_Text = m_Score.Games1.ToString();
				((FrameTxtImg)m_ScreenEndVs.m_Frames[5]).m_Text = m_Score.Games2.ToString();
				m_ScreenEndVs.Draw = true;
				break;
			case eMode.Blitz:
				// With a stored Facebook id, the Blitz score is sent to the remote endpoint
				// without waiting for the reply.
				if (PlayerPrefs.HasKey(Defines.PP_FacebookId))
				{
					this.StartCoroutine(IO_Common.RemoteRequest(Defines.PathPhp, null, null, 
				   		"Action=Set",
				    	"User=" + PlayerPrefs.GetString(Defines.PP_FacebookId),
				   		"Score=" + m_Score.Score1.ToString()
				    	));
				}
				Sounds.Play(Sounds.eGameFx.GameOver);
				// The popup opens after the 0.5-second wait in WaitForEndGamePopup, which runs on
				// scaled time.
				StartCoroutine("WaitForEndGamePopup");
				break;
			
			case eMode.Survival:
				Sounds.Play(Sounds.eGameFx.GameOver);
				StartCoroutine("WaitForEndGamePopup");
				break;
			
			case eMode.Normal:
				Sounds.Play(Sounds.eGameFx.GameOver);
				StartCoroutine("WaitForEndGamePopup");
				break;
			}
		}
	}

	IEnumerator WaitForEndGamePopup()
	{
		yield return new WaitForSeconds(0.5f);
		m_ScreenEnd.Draw = true;
	}

	/// <summary>
	/// Stops sound, resets effects and removes the level's table objects through the builder. It is
	/// shared by Quit and LevelOver.
	/// </summary>
	void ClearMemory()
	{
		Sounds.Stop();
		m_Effects.ResetFx();
		m_Builder.LevelClear();
	}
}
