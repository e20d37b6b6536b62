/*
 * Builds the game scene seen from above: the effect templates and sounds, the LevelBuilder with
 * one template per fruit and bonus type, the timer and score read-outs, the goal show, the pause
 * button and screens, the end screens and the notices. The components are wired together by
 * fields. LevelBuilder and ScoreManager share the EffectManager, ScoreManager gets the Timer, and
 * LevelController and MainGame receive references to the rest. The pause button, pause screen,
 * combo art and notices start hidden or disabled.
 */
using UnityEngine;

// The game scene: the table seen from above, the fruit and bonus templates, the effects, the score, the goal show,
// the pause button and screens, the end screens and the achievement notice.
public static class SceneGameBuild
{
	/// <summary>
	/// m_sFruits and m_nFruitScores pair by index, and that index is cast to Fruit.eType, so both
	/// arrays must stay in the order of that enum.
	/// </summary>
	static string[] m_sFruits = { "Mela", "Pera", "Arancia", "Ciliegia", "Banana", "Papaya", "Melone", "MelaNera", "Fragola" };
	static int[] m_nFruitScores = { 10, 10, 15, 20, 15, 25, 30, 0, 20 };
	/// <summary>
	/// m_sBonus and m_nBonusScores pair the same way with Bonus.eType; the last three bonuses score
	/// 0.
	/// </summary>
	static string[] m_sBonus = { "Coin", "Coins", "Money", "Timer", "Shake", "Hammer" };
	static int[] m_nBonusScores = { 50, 100, 200, 0, 0, 0 };

	public static void Build()
	{
		InputWrapper l_Input = SceneBuild.Add<InputWrapper>("InputWrapper", null);
		l_Input.m_nListenerGroups = new int[] { 0 };

		// effects
		EffectManager l_Fx = SceneBuild.Add<EffectManager>("EffectManager", null);
		l_Fx.gameObject.AddComponent<AudioSource>();
		l_Fx.m_sTexturePath = "Effects/";
		l_Fx.m_Sounds = SceneBuild.Clips("Explode1", "Explode2", "Hit1", "Hit2", "Hit3", "Wrong1", "Wrong2", "Wrong3",
			"Muore1", "Muore2", "Muore3", "Muore4", "MelaNeraRide");
		// Each effect name gives the GameObject ("Fx" + name), its texture ("Effects/" + name) and
		// its slot in m_FxTemplates, in this order.
		string[] l_sFx = { "HitSopra", "HitSotto", "Explode", "Macchia", "HitWrong", "Score", "HitBonus", "Hammer" };
		l_Fx.m_FxTemplates = new TweenUser[l_sFx.Length];
		for(int i = 0; i < l_sFx.Length; i++)
		{
			GameObject l_Effect = SceneBuild.Plane("Fx" + l_sFx[i], Vector3.zero, "Effects/" + l_sFx[i], null);
			l_Fx.m_FxTemplates[i] = l_Effect.AddComponent<TweenUserTime>();
			// Only the Score effect carries text: a TextMesh, and under it a shadow copy shifted
			// by (0.05, -0.1, -0.05).
			if(l_sFx[i] == "Score")
			{
				SceneBuild.Text("ScoreText", Vector3.zero, l_Effect.transform);
				SceneBuild.Text("ScoreShadow", new Vector3(0.05f, -0.1f, -0.05f), l_Effect.transform);
			}
			Host.Prefab(l_Effect);
		}

		// the table and what lies on it
		LevelBuilder l_Builder = SceneBuild.Add<LevelBuilder>("LevelBuilder", null);
		l_Builder.m_Effects = l_Fx;
		l_Builder.m_Bg = SceneBuild.Plane("Table", new Vector3(0, 0, 0), null, null);
		// The table is scaled to 16 by 22 on the horizontal plane.
		l_Builder.m_Bg.transform.localScale = new Vector3(16, 1, 22);
		l_Builder.m_FruitTemplates = new Fruit[m_sFruits.Length];
		for(int i = 0; i < m_sFruits.Length; i++)
		{
			// Only MelaNera gets the FruitMelaNera subclass, which also takes the clip m_Appare
			// below.
			Fruit l_Fruit = i == (int)Fruit.eType.MelaNera ? TableObject<FruitMelaNera>(m_sFruits[i], "Fruits/") : TableObject<Fruit>(m_sFruits[i], "Fruits/");
			l_Fruit.m_Type = (Fruit.eType)i;
			l_Fruit.m_nScore = m_nFruitScores[i];
			l_Fruit.m_nValue = 1;
			// The crushed look sits one unit below the top and uses the fruit's texture name plus
			// "_Crush", e.g. "Fruits/Mela_Crush"; it starts hidden.
			l_Fruit.m_Sotto = SceneBuild.Plane("Sotto", new Vector3(0, -1, 0), "Fruits/" + m_sFruits[i] + "_Crush", l_Fruit.transform);
			l_Fruit.m_Sotto.renderer.enabled = false;
			if(l_Fruit is FruitMelaNera)
				((FruitMelaNera)l_Fruit).m_Appare = SceneBuild.Clip("MelaNeraAppare", 1);
			// The template kept is the Fruit found on the GameObject that Host.Prefab returns.
			l_Builder.m_FruitTemplates[i] = (Fruit)Host.Prefab(l_Fruit.gameObject).GetComponent(typeof(Fruit));
		}
		l_Builder.m_BonusTemplates = new Bonus[m_sBonus.Length];
		for(int i = 0; i < m_sBonus.Length; i++)
		{
			Bonus l_Bonus;
			// Timer, Shake and Hammer get their own subclasses; Coin, Coins and Money use the
			// plain Bonus.
			if(i == (int)Bonus.eType.Timer) l_Bonus = TableObject<BonusTimer>(m_sBonus[i], "Bonus/");
			else if(i == (int)Bonus.eType.Shake) l_Bonus = TableObject<BonusShake>(m_sBonus[i], "Bonus/");
			else if(i == (int)Bonus.eType.Hammer) l_Bonus = TableObject<BonusHammer>(m_sBonus[i], "Bonus/");
			else l_Bonus = TableObject<Bonus>(m_sBonus[i], "Bonus/");
			l_Bonus.m_Type = (Bonus.eType)i;
			l_Bonus.m_nScore = m_nBonusScores[i];
			// Each bonus gets a hit sound named "Bonus" plus its name, e.g. "BonusCoin".
			l_Bonus.m_SoundHit = SceneBuild.Clip("Bonus" + m_sBonus[i], 0.5f);
			Host.Prefab(l_Bonus.gameObject);
			// Here the built bonus itself is stored as the template.
			l_Builder.m_BonusTemplates[i] = l_Bonus;
		}

		// score, lives, combo and timer
		Timer l_Timer = SceneBuild.Add<Timer>("Timer", null);
		l_Timer.m_TextTime = SceneBuild.Text("TextTime", new Vector3(0, 5, -9.5f), null);
		l_Timer.m_TextTimeShadow = SceneBuild.Text("TextTimeShadow", new Vector3(0.05f, 4.9f, -9.55f), null);
		// The two thresholds, 10 and 5, are stored on the Timer.
		l_Timer.m_nThresholdTick = 10;
		l_Timer.m_nThresholdTickWorry = 5;

		ScoreManager l_Score = SceneBuild.Add<ScoreManager>("ScoreManager", null);
		l_Score.gameObject.AddComponent<AudioSource>();
		l_Score.m_sPathTextures = "Interface/";
		l_Score.m_Timer = l_Timer;
		l_Score.m_Effects = l_Fx;
		l_Score.m_Sounds = SceneBuild.Clips("Multi", "MultiHot", "RiempiBoccia");
		l_Score.m_SkinNome1 = SceneBuild.Plane("SkinNome1", new Vector3(-5, 5, 9.5f), null, null);
		l_Score.m_TextScore1 = SceneBuild.Text("TextScore1", new Vector3(-5, 5.1f, 8.5f), null);
		// Each Ombra text sits 0.1 lower on y, so further from the camera above, and is shifted by
		// 0.05 on x and z.
		l_Score.m_TextScore1Ombra = SceneBuild.Text("TextScore1Ombra", new Vector3(-4.95f, 5, 8.45f), null);
		l_Score.m_SkinNome2 = SceneBuild.Plane("SkinNome2", new Vector3(5, 5, 9.5f), null, null);
		l_Score.m_TextScore2 = SceneBuild.Text("TextScore2", new Vector3(5, 5.1f, 8.5f), null);
		l_Score.m_TextScore2Ombra = SceneBuild.Text("TextScore2Ombra", new Vector3(5.05f, 5, 8.45f), null);
		l_Score.m_SkinPercent = SceneBuild.Plane("SkinPercent", new Vector3(0, 5, 9), null, null);
		l_Score.m_TweenPercent = l_Score.m_SkinPercent.AddComponent<TweenUserTime>();
		l_Score.m_TextPercent = SceneBuild.Text("TextPercent", new Vector3(0, 5.1f, 7.8f), null);
		l_Score.m_TextPercentOmbra = SceneBuild.Text("TextPercentOmbra", new Vector3(0.05f, 5, 7.75f), null);
		l_Score.m_Vite = new GameObject[3];
		l_Score.m_TweenVite = new TweenUser[3];
		// Three life icons sit along x at -6, -4.8 and -3.6, each with its own tween.
		for(int i = 0; i < 3; i++)
		{
			l_Score.m_Vite[i] = SceneBuild.Plane("Vita" + i, new Vector3(-6 + i * 1.2f, 5, -9.5f), null, null);
			l_Score.m_TweenVite[i] = l_Score.m_Vite[i].AddComponent<TweenUserTime>();
		}
		l_Score.m_SkinComboBg = SceneBuild.Plane("SkinComboBg", new Vector3(5, 5, -9), "Interface/Combo/Combo_Star", null);
		l_Score.m_TweenComboBg = l_Score.m_SkinComboBg.AddComponent<TweenUserTime>();
		l_Score.m_SkinCombo = SceneBuild.Plane("SkinCombo", new Vector3(5, 5.1f, -9), "Interface/Combo/Combo_x2", null);
		l_Score.m_TweenCombo = l_Score.m_SkinCombo.AddComponent<TweenUserTime>();
		// The combo star and multiplier start hidden.
		l_Score.m_SkinComboBg.renderer.enabled = false;
		l_Score.m_SkinCombo.renderer.enabled = false;

		// the goal of the level
		GoalShow l_Goal = SceneBuild.Manager<GoalShow>("GoalShow", 5,
			SceneBuild.Frame<FrameBtn>("GoalBg", string.Empty, "Goal/Bg", null),
			Goal("GoalFruttoOk1", string.Empty, true), Goal("GoalFruttoOk2", string.Empty, true),
			Goal("GoalFruttoNo1", string.Empty, true), Goal("GoalFruttoNo2", string.Empty, true),
			Goal("GoalBollinoPL1", "Goal/BollinoPL1", false), Goal("GoalBollinoPL2", "Goal/BollinoPL2", false),
			Goal("GoalBollinoOk1", "Goal/BollinoOk", true), Goal("GoalBollinoOk2", "Goal/BollinoOk", true),
			Goal("GoalBollinoNo1", "Goal/BollinoNo", true), Goal("GoalBollinoNo2", "Goal/BollinoNo", true),
			SceneBuild.Frame<FrameTxtImg>("GoalTextLevel", "GoalLevel", string.Empty, null),
			SceneBuild.Frame<FrameTxtImg>("GoalTextLevelNumber", string.Empty, string.Empty, null));
		// The goal show above sits at z order 5; its GoalFrutto frames and its Ok and No frames
		// get a tween each, while the two BollinoPL frames do not.
		l_Goal.m_sPathImages = "Goal/";
		l_Goal.m_sImageQuestionMark = "QuestionMark";

		// pause and end screens
		Button3d l_Pause = SceneBuild.Plane("PauseBtn", new Vector3(6.5f, 6, 10), "Interface/Pause", null).AddComponent<Button3d>();
		// The collider gives the button a hit area; with the renderer off, Button3d drops input
		// downs until the renderer is enabled again.
		l_Pause.gameObject.AddComponent<SphereCollider>().radius = 0.7f;
		l_Pause.renderer.enabled = false;
		Frame2dManager l_ScreenPause = SceneBuild.Manager<Frame2dManager>("PauseScreen", 3,
			SceneBuild.Frame<FrameTxtImg>("PauseBg", string.Empty, "Screens/PauseBg", null),
			SceneBuild.Frame<FrameTxtImg>("PauseTitle", "PauseTitle", string.Empty, null),
			SceneBuild.Frame<FrameBtn>("PauseContinue", "PauseContinue", "Screens/Btn", null),
			SceneBuild.Frame<FrameBtn>("PauseQuit", "PauseQuit", "Screens/Btn", null));
		// The pause screen, at z order 3, starts disabled.
		l_ScreenPause.enabled = false;

		// Each end screen is built by Screen below, so its frames hang under its background.
		Frame2dManagerWithTweens l_ScreenEnd = Screen("End", 
			SceneBuild.Frame<FrameTxtImg>("EndTitle", "EndTitle", string.Empty, null),
			SceneBuild.Frame<FrameBtn>("EndFacebook", "EndFacebook", "Screens/BtnFacebook", null),
			SceneBuild.Frame<FrameBtn>("EndEnd", "EndEnd", "Screens/Btn", null),
			SceneBuild.Frame<FrameBtn>("EndRestart", "EndRestart", "Screens/Btn", null));
		Frame2dManagerWithTweens l_ScreenEndVs = Screen("EndVs",
			SceneBuild.Frame<FrameTxtImg>("EndVsTitle", "EndVsTitle", string.Empty, null),
			SceneBuild.Frame<FrameBtn>("EndVsRestart", "EndRestart", "Screens/Btn", null),
			SceneBuild.Frame<FrameBtn>("EndVsEnd", "EndEnd", "Screens/Btn", null),
			SceneBuild.Frame<FrameTxtImg>("EndVsGames1", string.Empty, "Goal/BollinoPL1", null),
			SceneBuild.Frame<FrameTxtImg>("EndVsGames2", string.Empty, "Goal/BollinoPL2", null));
		Frame2dManagerWithTweens l_ScreenEndLevel = Screen("EndLevel",
			SceneBuild.Frame<FrameTxtImg>("EndLevelTitle", "EndLevelTitle", string.Empty, null),
			SceneBuild.Frame<FrameBtn>("EndLevelNext", "EndLevelNext", "Screens/Btn", null));

		LevelController l_Controller = SceneBuild.Add<LevelController>("LevelController", null);
		l_Controller.m_PauseBtn = l_Pause;
		l_Controller.m_ScreenPause = l_ScreenPause;
		l_Controller.m_ScreenEnd = l_ScreenEnd;
		l_Controller.m_ScreenEndVs = l_ScreenEndVs;
		l_Controller.m_ScreenEndLevel = l_ScreenEndLevel;
		l_Controller.m_Builder = l_Builder;
		l_Controller.m_Effects = l_Fx;
		l_Controller.m_Score = l_Score;
		l_Controller.m_GoalShow = l_Goal;
		l_Controller.m_sPathTextures = "Interface/";

		// the achievement notice, sliding in from the top
		GameObject l_Notice = SceneBuild.Plane("AchievementNotice", new Vector3(0, 14.5f, 13), null, null);
		l_Notice.renderer.enabled = false;
		GameObject l_Mission = SceneBuild.Plane("MissionNotice", new Vector3(0, 14, 0), "Missions/MissionComplete", null);
		l_Mission.renderer.enabled = false;

		MainGame l_Main = SceneBuild.Add<MainGame>("MainGame", null);
		l_Main.m_Game = l_Controller;
		l_Main.m_Builder = l_Builder;
		l_Main.m_Fx = l_Fx;
		l_Main.m_Score = l_Score;
		// m_Gui3d groups the GameObjects of the score, the timer and the pause button.
		l_Main.m_Gui3d = new GameObject[] { l_Score.gameObject, l_Timer.gameObject, l_Pause.gameObject };
		// Each tween is taken from an end screen's GameObject, which is its background frame
		// carrying the TweenUserTime added by Screen.
		l_Main.m_TweensMenuCentrali = new TweenUser[] {
			l_ScreenEnd.GetComponent<TweenUser>(), l_ScreenEndVs.GetComponent<TweenUser>(), l_ScreenEndLevel.GetComponent<TweenUser>() };
		l_Main.m_SkinAchievement = l_Notice;
		l_Main.m_TweenAchievement = l_Notice.AddComponent<TweenUserTime>();
		l_Main.m_TweenLevel = l_Mission.AddComponent<TweenUserTime>();
	}
	//------------------------------------------------------------------
	// a fruit or bonus template: its collider, the top (m_Sopra) with its animations
	static T TableObject<T>(string p_sName, string p_sPath) where T : TableObject
	{
		// The root gets a sphere collider of radius 0.55, and the visible top is a child plane
		// textured with path plus name, e.g. ("Mela", "Fruits/") loads "Fruits/Mela".
		T l_Object = SceneBuild.Add<T>(p_sName, null);
		l_Object.gameObject.AddComponent<SphereCollider>().radius = 0.55f;
		l_Object.m_Sopra = SceneBuild.Plane("Sopra", Vector3.zero, p_sPath + p_sName, l_Object.transform);
		// The Animation gets three named clips that hold only a length: "Take 001" of 1 second,
		// and "Hurry" and "Sparisce" of half a second.
		Animation l_Animation = l_Object.m_Sopra.AddComponent<Animation>();
		l_Animation.AddClip(new AnimationClip { length = 1 }, "Take 001");
		l_Animation.AddClip(new AnimationClip { length = 0.5f }, "Hurry");
		l_Animation.AddClip(new AnimationClip { length = 0.5f }, "Sparisce");
		return l_Object;
	}
	//------------------------------------------------------------------
	static FrameTxtImg Goal(string p_sName, string p_sTexture, bool p_bTween)
	{
		FrameTxtImg l_Frame = SceneBuild.Frame<FrameTxtImg>(p_sName, string.Empty, p_sTexture, null);
		// A frame gets a TweenUserTime on its own GameObject only when p_bTween is true.
		if(p_bTween)
			l_Frame.gameObject.AddComponent<TweenUserTime>();
		return l_Frame;
	}
	//------------------------------------------------------------------
	// an end screen: its background on the GameObject of the manager and its TweenUser
	static Frame2dManagerWithTweens Screen(string p_sName, params Frame[] p_Frames)
	{
		// The background frame, e.g. "EndBg" with texture "Screens/EndBg" for "End", hosts both
		// the tween and the manager on one GameObject, so GetComponent on the screen finds that
		// tween.
		FrameTxtImg l_Bg = SceneBuild.Frame<FrameTxtImg>(p_sName + "Bg", string.Empty, "Screens/" + p_sName + "Bg", null);
		l_Bg.gameObject.AddComponent<TweenUserTime>();
		Frame2dManagerWithTweens l_Screen = l_Bg.gameObject.AddComponent<Frame2dManagerWithTweens>();
		// Every end screen sits at z order 2.
		l_Screen.m_nZOrder = 2;
		l_Screen.m_Frames = new Frame[p_Frames.Length + 1];
		// m_Frames holds the background first and then the given frames in order, so it is one
		// longer than p_Frames.
		l_Screen.m_Frames[0] = l_Bg;
		for(int i = 0; i < p_Frames.Length; i++)
		{
			l_Screen.m_Frames[i + 1] = p_Frames[i];
			p_Frames[i].transform.parent = l_Bg.transform;
		}
		return l_Screen;
	}
}
