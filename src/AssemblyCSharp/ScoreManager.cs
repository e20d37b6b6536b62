/*
 * Tracks the scores, lives, goal progress and combo multiplier of one game, and writes every score
 * to a pair of text meshes, a main one and its shadow copy. Start registers the tweens that later
 * methods start by index. GameStart then picks which HUD pieces are visible for the mode and
 * zeroes both scores. LevelStart sets the goal and resets progress and the combo. FruitHit and
 * FruitExplode send each fruit through mode-specific rules into IncrementScore, SetMultiplier,
 * IncrementGoalObtained and LifeLost. LevelComplete fires when progress reaches the goal; GameOver
 * fires on timer expiry or when the last life goes.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
	public TextMesh m_TextScore1;
	public TextMesh m_TextScore2;
	public TextMesh m_TextPercent;
	public TextMesh m_TextScore1Ombra;
	public TextMesh m_TextScore2Ombra;
	public TextMesh m_TextPercentOmbra;
	public GameObject[] m_Vite;
	public TweenUser[] m_TweenVite;
	public GameObject m_SkinPercent;
	public GameObject m_SkinNome1;
	public GameObject m_SkinNome2;
	public GameObject m_SkinComboBg;
	public GameObject m_SkinCombo;
	public TweenUser m_TweenComboBg;
	public TweenUser m_TweenCombo;
	public TweenUser m_TweenPercent;
	public AudioClip[] m_Sounds;
	public string m_sPathTextures;
	public Timer m_Timer;
	public EffectManager m_Effects;
	/// <summary>
	/// IncrementGoalObtained divides by this in integer arithmetic, so LevelStart must set it to a
	/// positive value before any goal update.
	/// </summary>
	int m_nGoal;
	int m_nObtained;
	/// <summary>
	/// Combo multiplier applied by IncrementScore; SetMultiplier keeps it between 1 and 6.
	/// </summary>
	int m_nMultiplier = 1;
	/// <summary>
	/// Index into m_Vite of the next life icon to mark dead; -1 means no lives remain.
	/// </summary>
	int m_nCurrentLives;
	int m_nScore1;
	int m_nScore2;
	int m_nGames1;
	int m_nGames2;
	/// <summary>
	/// Fruit type of the current streak; Any means no streak is running.
	/// </summary>
	Fruit.eType m_Combo;
	LevelController.eMode m_Mode;
	/// <summary>
	/// Values are used as indexes into m_Sounds, so the clips must be assigned in this order.
	/// </summary>
	enum eSounds	{
		Multi,
		MultiHot,
		RiempiBoccia
	}
	public event EventWithoutParams LevelComplete;
	public event EventWithoutParams GameOver;
	public int Score1 { get { return m_nScore1; } }
	public int Score2 { get { return m_nScore2; } }
	public int Games1 { get { return m_nGames1; } }
	public int Games2 { get { return m_nGames2; } }

	//------------------------------------------------------------------
	void Start()
	{
		// The timer expiring ends the game through Handle_TimeOver.
		m_Timer.TimeOver += new EventWithoutParams(
			Handle_TimeOver);

		// Only the alpha channel is animated (the first three channels are ignored): Color fades
		// the combo background in over 0.5s, NoColor hides it instantly, and Rotation spins it
		// forever.
		TweenColor tc = new TweenColor();
		tc.Init(
			new float[] { -1, -1, -1, 1 },
			TweenEase.eFunction.Linear,
			0.5f,
			0.0f,
			Tween.eTransform.Absolute);
		tc.SetIgnoredData(new bool[] { true, true, true, false });

		TweenColor tc2 = new TweenColor();
		tc2.Init(
			new float[] { -1, -1, -1, 0 },
			TweenEase.eFunction.Linear,
			0.0f,
			0.0f,
			Tween.eTransform.Absolute);
		tc2.SetIgnoredData(new bool[] { true, true, true, false });

		TweenRotation tr = new TweenRotation();
		tr.InitTwofold(
			new float[] { 0, 60, 0 },
			TweenEase.eFunction.Linear,
			TweenEase.eFunction.Linear,
			1,
			0,
			Tween.eTransform.Absolute);

		m_TweenComboBg.AddTween(tc, (int)TweenCombo.eTween.Color);
		m_TweenComboBg.AddTween(tc2, (int)TweenCombo.eTween.NoColor);
		m_TweenComboBg.AddTween(tr, (int)TweenCombo.eTween.Rotation);
		m_TweenComboBg.SetLoop((int)TweenCombo.eTween.Rotation, true);
		m_TweenComboBg.SequenceStart((int)TweenCombo.eTween.Rotation);

		tc = new TweenColor();
		tc.Init(
			new float[] { -1, -1, -1, 1 },
			TweenEase.eFunction.Linear,
			0.5f,
			0.0f,
			Tween.eTransform.Absolute);
		tc.SetIgnoredData(new bool[] { true, true, true, false });

		tc2 = new TweenColor();
		tc2.Init(
			new float[] { -1, -1, -1, 0 },
			TweenEase.eFunction.Linear,
			0.0f,
			0.0f,
			Tween.eTransform.Absolute);
		tc2.SetIgnoredData(new bool[] { true, true, true, false });

		// Relative 0.04 growth with a bounce, looped to make the combo label pulse while visible.
		TweenSize ts = new TweenSize();
		ts.InitTwofold(
			new float[] { 0.04f, 0.04f, 0.04f },
			TweenEase.eFunction.OutBounce,
			TweenEase.eFunction.Linear,
			0.3f,
			0.0f,
			Tween.eTransform.Relative);

		m_TweenCombo.AddTween(tc, (int)TweenCombo.eTween.Color);
		m_TweenCombo.AddTween(tc2, (int)TweenCombo.eTween.NoColor);
		m_TweenCombo.AddTween(ts, (int)TweenCombo.eTween.Scale);
		m_TweenCombo.SetLoop((int)TweenCombo.eTween.Scale, true);
		m_TweenCombo.SequenceStart((int)TweenCombo.eTween.Scale);

		// Each life icon gets its own bounce, played by LifeLost when that life goes.
		foreach(TweenUser tu in m_TweenVite)
		{
			ts = new TweenSize();
			ts.InitTwofold(
				new float[] { 1, 1, 1 },
				TweenEase.eFunction.OutBounce,
				TweenEase.eFunction.Linear,
				0.5f,
				0.0f,
				Tween.eTransform.Proportional);

			tu.AddTween(ts, (int)TweenVite.eTween.Scale);
		}

		// Percent icon pulse, played by IncrementGoalObtained when progress passes 50% or reaches
		// full.
		ts = new TweenSize();
		ts.InitTwofold(
			new float[] { 0.5f, 0.5f, 0.5f },
			TweenEase.eFunction.Linear,
			TweenEase.eFunction.Linear,
			0.2f,
			0.0f,
			Tween.eTransform.Proportional);

		m_TweenPercent.AddTween(ts, (int)TweenPercent.eTween.Scale);
	}
	//------------------------------------------------------------------
	public void GameStart(LevelController.eMode p_Level)
	{
		m_Mode = p_Level;

		m_TextScore1.gameObject.SetActiveRecursively(true);
		m_TextScore1Ombra.gameObject.SetActiveRecursively(true);
		m_SkinNome1.SetActiveRecursively(true);

		switch(m_Mode)
		{
			case LevelController.eMode.Survival:
				{
					m_TextScore2.gameObject.SetActiveRecursively(false);
					m_TextScore2Ombra.gameObject.SetActiveRecursively(false);
					m_SkinNome2.SetActiveRecursively(false);
					m_SkinPercent.SetActiveRecursively(false);
					m_TextPercent.gameObject.SetActiveRecursively(false);
					m_TextPercentOmbra.gameObject.SetActiveRecursively(false);
					m_SkinNome1.renderer.material.mainTexture = (Texture)Resources.Load(
						m_sPathTextures + "Survival_Fruits");

					// Lives count down to -1, so with three icons the values run 2, 1, 0 and the
					// third loss ends the game.
					m_nCurrentLives = m_Vite.Length - 1;

					foreach(GameObject vite in m_Vite)
					{
						vite.SetActiveRecursively(true);
						vite.renderer.material.mainTexture = (Texture)Resources.Load(
							m_sPathTextures + "Standard_Ico_Life");
					}
				}
				break;
			case LevelController.eMode.Vs:
				{
					m_SkinPercent.SetActiveRecursively(true);
					m_TextPercent.gameObject.SetActiveRecursively(true);
					m_TextPercentOmbra.gameObject.SetActiveRecursively(true);
					m_Timer.Set(30);
					m_TextScore2.gameObject.SetActiveRecursively(true);
					m_TextScore2Ombra.gameObject.SetActiveRecursively(true);
					m_SkinNome2.SetActiveRecursively(true);
					m_SkinNome1.renderer.material.mainTexture = (Texture)Resources.Load(
						m_sPathTextures + "Vs_Player2");
					m_SkinNome2.renderer.material.mainTexture = (Texture)Resources.Load(
						m_sPathTextures + "Vs_Player1");
				}
				break;
			case LevelController.eMode.Blitz:
				{
					m_SkinPercent.SetActiveRecursively(true);
					m_TextPercent.gameObject.SetActiveRecursively(true);
					m_TextPercentOmbra.gameObject.SetActiveRecursively(true);
					m_Timer.Set(60);
					m_SkinNome1.renderer.material.mainTexture = (Texture)Resources.Load(
						m_sPathTextures + "Standard_Points");

					m_SkinComboBg.SetActiveRecursively(true);
					m_SkinCombo.SetActiveRecursively(true);
					SetMultiplier(Fruit.eType.Any);
				}
				break;
			case LevelController.eMode.Normal:
				{
					m_SkinPercent.SetActiveRecursively(true);
					m_TextPercent.gameObject.SetActiveRecursively(true);
					m_TextPercentOmbra.gameObject.SetActiveRecursively(true);
					m_TextScore2.gameObject.SetActiveRecursively(true);
					m_TextScore2Ombra.gameObject.SetActiveRecursively(true);
					m_SkinNome2.SetActiveRecursively(true);
					m_SkinNome2.renderer.material.mainTexture = (Texture)Resources.Load(
						m_sPathTextures + "Standard_Level");
					m_SkinNome1.renderer.material.mainTexture = (Texture)Resources.Load(
						m_sPathTextures + "Standard_Points");
					SetMultiplier(Fruit.eType.Any);

					m_SkinComboBg.SetActiveRecursively(true);
					m_SkinCombo.SetActiveRecursively(true);

					m_nCurrentLives = m_Vite.Length - 1;

					foreach(GameObject vite in m_Vite)
					{
						vite.SetActiveRecursively(true);
						vite.renderer.material.mainTexture = (Texture)Resources.Load(
							m_sPathTextures + "Standard_Ico_Life");
					}
				}
				break;
		}

		// Both scores are zeroed in every mode, including those that hide the second score.
		SetScore(ref m_nScore1, 0, m_TextScore1, m_TextScore1Ombra);
		SetScore(ref m_nScore2, 0, m_TextScore2, m_TextScore2Ombra);
	}
	//------------------------------------------------------------------
	public void LevelStart(int p_nLevel, int p_nGoal)
	{
		m_nGoal = p_nGoal;
		m_nObtained = 0;
		SetMultiplier(Fruit.eType.Any);
		// A zero increment refreshes the percent text and juice texture without playing the fill
		// sound.
		IncrementGoalObtained(0);
		// The second score mesh shows the 1-based level number here, so level 0 displays "001";
		// m_nScore2 itself is left unchanged.
		m_TextScore2.text = (p_nLevel + 1).ToString("000");
		m_TextScore2Ombra.text = (p_nLevel + 1).ToString("000");
	}
	//------------------------------------------------------------------
	public void LevelStartVsBlitz()
	{
		m_Timer.Play = true;
		// In Vs and Blitz the percent skin shows a timer graphic instead of progress.
		m_SkinPercent.renderer.material.mainTexture = (Texture)Resources.Load(
			m_sPathTextures + "Blitz_Timer");
	}
	//------------------------------------------------------------------
	public void LevelStartSurvival()
	{

	}
	//------------------------------------------------------------------
	public void GameStop()
	{
		m_Timer.Play = false;
		// Breaking the combo here hides the combo visuals and returns the multiplier to 1.
		SetMultiplier(Fruit.eType.Any);
	}
	//------------------------------------------------------------------
	public void TurnOffInterface()
	{
		// Combo skins are left as they are.
		foreach(GameObject vite in m_Vite)
			vite.SetActiveRecursively(false);

		m_TextPercent.gameObject.SetActiveRecursively(false);
		m_TextPercentOmbra.gameObject.SetActiveRecursively(false);
		m_TextScore1.gameObject.SetActiveRecursively(false);
		m_TextScore1Ombra.gameObject.SetActiveRecursively(false);
		m_SkinNome1.SetActiveRecursively(false);
		m_TextScore2.gameObject.SetActiveRecursively(false);
		m_TextScore2Ombra.gameObject.SetActiveRecursively(false);
		m_SkinNome2.SetActiveRecursively(false);
		m_SkinPercent.SetActiveRecursively(false);
	}
	//------------------------------------------------------------------
	public void ResetVs()
	{
		m_nGames1 = 0;
		m_nGames2 = 0;
	}
	//------------------------------------------------------------------
	#region FruitHit
	public void BonusHit(Bonus args)
	{
		// Bonus points go straight to the first score, bypassing the multiplier.
		SetScore(ref m_nScore1, m_nScore1 + args.m_nScore, m_TextScore1, m_TextScore1Ombra);
		m_Effects.ScoreAppear(args, args.m_nScore);
	}
	//------------------------------------------------------------------
	public int FruitHit(Fruit args)
	{
		// Returns the points actually added after the multiplier.
		int nPlayer = 0;
		int nIncrement = 0;

		switch(m_Mode)
		{
			case LevelController.eMode.Survival:
				{
					args.m_nScore = 1;
					nIncrement = IncrementScore(args.m_nScore, nPlayer);
				}
				break;
			case LevelController.eMode.Vs:
				{
					// A correct fruit credits the second score slot, a wrong one the first.
					if(args.m_bOk)
						nPlayer = 1;
					
					args.m_nScore = 1;
					nIncrement = IncrementScore(args.m_nScore, nPlayer);
				}
				break;
			case LevelController.eMode.Blitz:
				{
					// Same-type correct fruits build the combo; a wrong fruit resets it and scores
					// 0. Example: three correct fruits of one type worth 10 each give 10, 20, then
					// 30 points. args.m_nScore is overwritten with the multiplied amount.
					SetMultiplier(args.m_bOk ? args.m_Type : Fruit.eType.Any);
					args.m_nScore = args.m_bOk ? args.m_nScore : 0;
					nIncrement = IncrementScore(args.m_nScore, nPlayer);
					args.m_nScore = nIncrement;
					m_Effects.ScoreAppear(args, nIncrement);
				}
				break;
			case LevelController.eMode.Normal:
				{
					// A wrong fruit still scores at multiplier 1, then costs a life.
					SetMultiplier(args.m_bOk ? args.m_Type : Fruit.eType.Any);
					nIncrement = IncrementScore(args.m_nScore, nPlayer);
					m_Effects.ScoreAppear(args, nIncrement);

					if(args.m_bOk)
					{
						IncrementGoalObtained(args.m_nValue);
					}
					else
					{
						LifeLost();
					}
				}
				break;
		}

		return nIncrement;
	}
	//------------------------------------------------------------------
	public void FruitExplode(Fruit args)
	{
		switch(m_Mode)
		{
			case LevelController.eMode.Blitz:
				{
				}
				break;
			case LevelController.eMode.Vs:
				{
					// Flipping m_bOk makes an exploded fruit credit the opposite player; the flag
					// stays flipped on args.
					args.m_bOk = !args.m_bOk;
					FruitHit(args);
				}
				break;
			case LevelController.eMode.Survival:
			case LevelController.eMode.Normal:
				{
					if(args.m_bOk)
					{
						LifeLost();
					}
					else
					{
						// An exploding wrong fruit drains every remaining life, so LifeLost raises
						// GameOver once when the count reaches -1.
						while(m_nCurrentLives > -1)
							LifeLost();
					}
				}
				break;
		}
	}
	#endregion
	//------------------------------------------------------------------
	#region Handling
	void Handle_TimeOver(object sender)
	{
		if(m_Mode == LevelController.eMode.Vs)
		{
			// A tie counts for neither side.
			if(Score1 < Score2) m_nGames1++;
			if(Score2 < Score1) m_nGames2++;
		}

		GameOver(this);
	}
	#endregion
	//------------------------------------------------------------------
	void LifeLost()
	{
		// Requires m_nCurrentLives to be 0 or more, since it indexes both the icon and tween
		// arrays.
		m_Vite[m_nCurrentLives].renderer.material.mainTexture = (Texture)Resources.Load(
			m_sPathTextures + "Standard_Ico_Death");
		m_TweenVite[m_nCurrentLives].SequenceStart((int)TweenVite.eTween.Scale);

		--m_nCurrentLives;

		if(m_nCurrentLives == -1)
			GameOver(this);
	}
	//------------------------------------------------------------------
	int IncrementScore(int p_nIncrement, int p_nPlayer)
	{
		// Example: 10 points at multiplier 3 adds 30 to the chosen player.
		int score = p_nIncrement * m_nMultiplier;

		if(p_nPlayer == 0)
			SetScore(ref m_nScore1, m_nScore1 + score, m_TextScore1, m_TextScore1Ombra);
		else
			SetScore(ref m_nScore2, m_nScore2 + score, m_TextScore2, m_TextScore2Ombra);

		return score;
	}
	//------------------------------------------------------------------
	void SetScore(ref int p_nSlot, int p_nScore, TextMesh p_Text, TextMesh p_Shadow)
	{
		p_nSlot = p_nScore;
		// Zero-padded to five digits, so 42 shows as "00042".
		p_Text.text = p_nScore.ToString("00000");
		p_Shadow.text = p_nScore.ToString("00000");
	}
	//------------------------------------------------------------------
	void IncrementGoalObtained(int p_nObtained)
	{
		// Division happens on ints before the float conversion, so 3 of 7 gives 42, not 42.86.
		float percOld = 100 * m_nObtained / m_nGoal;
		m_nObtained += p_nObtained;
		float percNew = 100 * m_nObtained / m_nGoal;

		// Progress must move strictly above 50, so landing exactly on 50 does not pulse.
		if((percOld < 50 && percNew > 50) || percNew > 99)
		{
			m_TweenPercent.SequenceStart((int)TweenPercent.eTween.Scale);
		}

		// Texture stage runs 1 to 7. Example: goal 14, obtained 5 gives 5 / 2.0 + 1 = 3.5,
		// truncated to 3; obtained 12 or more gives 7.
		int iTexture = (int)Mathf.Min(m_nObtained / (m_nGoal / 7.0f) + 1, 7);

		// The texture name check means the fill sound plays only when the stage changes, not on
		// every fruit.
		if(p_nObtained == 0)
		{
			m_SkinPercent.renderer.material.mainTexture = (Texture)Resources.Load(
				m_sPathTextures + "Standard_Succo" + iTexture);
		}
		else if(m_SkinPercent.renderer.material.mainTexture.name != ("Standard_Succo" + iTexture))
		{
			m_SkinPercent.renderer.material.mainTexture = (Texture)Resources.Load(
				m_sPathTextures + "Standard_Succo" + iTexture);
			audio.PlayOneShot(m_Sounds[(int)eSounds.RiempiBoccia]);
		}

		// Raised on every call once progress has reached the goal, not only on the first crossing.
		if(m_nObtained >= m_nGoal)
		{
			LevelComplete(this);
		}

		// Displayed percentage is capped at 100 even when the goal is exceeded.
		m_TextPercent.text = (Mathf.Min(100, 100 * m_nObtained / m_nGoal)).ToString() + "%";
		m_TextPercentOmbra.text = m_TextPercent.text;
	}
	//------------------------------------------------------------------
	void SetMultiplier(Fruit.eType p_Type)
	{
		// Any, or a type different from the streak, breaks the combo. Visuals are hidden only if a
		// streak above 1 was showing, and the new type starts a fresh streak at multiplier 1.
		if(p_Type == Fruit.eType.Any || p_Type != m_Combo)
		{
			if(m_nMultiplier != 1)
			{
				m_TweenComboBg.SequenceStop((int)TweenCombo.eTween.Color);
				m_TweenCombo.SequenceStop((int)TweenCombo.eTween.Color);
				m_TweenComboBg.SequenceStart((int)TweenCombo.eTween.NoColor);
				m_TweenCombo.SequenceStart((int)TweenCombo.eTween.NoColor);
				m_TweenCombo.renderer.enabled = false;
				m_TweenComboBg.renderer.enabled = false;
				m_nMultiplier = 1;
			}

			m_Combo = p_Type;
		}
		else if(m_nMultiplier != 6)
		{
			// At 6 the outer check skips this branch, so further matching fruits keep the
			// multiplier at 6 silently.
			m_nMultiplier = Mathf.Min(m_nMultiplier + 1, 6);

			audio.PlayOneShot(m_Sounds[(int)eSounds.Multi]);

			if(m_nMultiplier == 6)
				audio.PlayOneShot(m_Sounds[(int)eSounds.MultiHot]);

			// The combo visuals first appear when a streak reaches x2.
			if(m_nMultiplier == 2)
			{
				m_SkinComboBg.renderer.material.mainTexture = (Texture)Resources.Load(
					m_sPathTextures + "Combo/" + "Combo_Star");
				m_TweenComboBg.SequenceStart((int)TweenCombo.eTween.Color);
				m_TweenCombo.SequenceStart((int)TweenCombo.eTween.Color);
				m_TweenCombo.renderer.enabled = true;
				m_TweenComboBg.renderer.enabled = true;
			}

			m_SkinCombo.renderer.material.mainTexture = (Texture)Resources.Load(
				m_sPathTextures + "Combo/" + "Combo_x" + m_nMultiplier);
		}
	}
} //EndCLASS
