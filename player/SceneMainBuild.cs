/*
 * Builds the main scene: an orthographic camera looking straight down, Main with its first scene
 * name and loading screen, the localization, frame loader, sound, analytics, style and display
 * services, the brag popup and the achievement list. Main keeps references to the loading screen,
 * the brag and the achievement factory. The achievements come in four missions of three, each made
 * by Achi.
 */
using UnityEngine;

// The "Main" scene: the camera, Main with its loading screen, the services every scene uses, the achievements and the brag.
public static class SceneMainBuild
{
	public static void Build()
	{
		Camera l_Camera = SceneBuild.Add<Camera>("Main Camera", null);
		l_Camera.orthographic = true;
		// Orthographic size is half the view height, so 11 shows 22 world units; the camera sits
		// at y 30, turned 90 degrees about x to face down.
		l_Camera.orthographicSize = 11;
		l_Camera.transform.position = new Vector3(0, 30, 0);
		l_Camera.transform.rotation = Quaternion.Euler(90, 0, 0);

		Main l_Main = SceneBuild.Add<Main>("Main", null);
		l_Main.FirstSceneName = "Menu";

		SceneBuild.Add<Localization>("Localization", null);
		// FrameLoader is added by a type that is looked up by name in Main's assembly.
		SceneBuild.Obj("FrameLoader", null).AddComponent(typeof(Main).Assembly.GetType("FrameLoader"));

		Sounds l_Sounds = SceneBuild.Add<Sounds>("Sounds", null);
		l_Sounds.gameObject.AddComponent<AudioSource>();
		// The clip order must match Sounds.eGameFx, since Sounds indexes m_GameFx by that enum;
		// m_Tracks likewise follows eTracks.
		l_Sounds.m_GameFx = new AudioClip[] {
			SceneBuild.Clip("Hurry", 1), SceneBuild.Clip("TapContinue", 0.3f), SceneBuild.Clip("LevelClear", 2),
			SceneBuild.Clip("VsResult", 2), SceneBuild.Clip("GameOver", 2), SceneBuild.Clip("StacchettoObiettivi", 3),
			SceneBuild.Clip("Achievement", 1), SceneBuild.Clip("GiraPagina", 0.4f), SceneBuild.Clip("TapX", 0.3f) };
		l_Sounds.m_Tracks = new AudioClip[] {
			SceneBuild.Clip("GameBlitz", 60), SceneBuild.Clip("Game1", 90), SceneBuild.Clip("Game2", 90) };

		SceneBuild.Add<GoogleAnalyticsHelper>("GoogleAnalytics", null);

		// the loading screen
		FrameTxtImg l_Loading = SceneBuild.Frame<FrameTxtImg>("LoadingScreen", "Loading", "Loading", null);
		// The loading frame's background colour is white with zero alpha.
		l_Loading.BackgroundColor = new Color(1, 1, 1, 0);
		l_Loading.gameObject.AddComponent<TweenUserTime>();
		// The loading manager sits on the frame's own GameObject beside its tween, at z order 0,
		// and starts disabled.
		Frame2dManagerWithTweens l_LoadingScreen = l_Loading.gameObject.AddComponent<Frame2dManagerWithTweens>();
		l_LoadingScreen.m_Frames = new Frame[] { l_Loading };
		l_LoadingScreen.m_nZOrder = 0;
		l_LoadingScreen.enabled = false;
		l_Main.m_LoadingScreen = l_LoadingScreen;

		// the brag
		FrameTxtImg l_Message = SceneBuild.Frame<FrameTxtImg>("FacebookMessage", "FacebookStart", string.Empty, null);
		FacebookBrag l_Brag = SceneBuild.Manager<FacebookBrag>("FacebookBrag", 1,
			SceneBuild.Frame<FrameTxtImg>("FacebookBg", string.Empty, "Facebook/Bg", null), l_Message);
		l_Brag.m_TweenMessage = l_Message.gameObject.AddComponent<TweenUserTime>();
		l_Brag.m_sId = "FACEBOOK_APP_ID";
		l_Brag.m_sLink = "https://fruits.example/";
		l_Brag.m_sImage = "https://fruits.example/icon.png";
		l_Brag.m_sAppName = "Fruits";
		l_Main.m_Facebook = l_Brag;

		StyleAssign l_StyleAssign = SceneBuild.Add<StyleAssign>("StyleAssign", null);
		l_StyleAssign.m_Containers = new GameObject[] { l_Brag.gameObject };
		// The brag's m_Frames[0] is its background frame, listed first above, and it is kept out
		// of StyleAssign.
		l_StyleAssign.m_ExcludeList.Add(l_Brag.m_Frames[0] as FrameTxtImg);
		l_StyleAssign.m_Style = SceneBuild.Style();
		l_StyleAssign.m_StyleHighlight = SceneBuild.Style();
		l_StyleAssign.m_StyleDisabled = SceneBuild.Style();

		DisplayAdjuster l_Adjuster = SceneBuild.Add<DisplayAdjuster>("DisplayAdjuster", null);
		// DisplayAdjuster receives the shared skin and one font per resolution set, in parallel
		// arrays.
		l_Adjuster.m_Skins = new GUISkin[] { SceneBuild.m_Skin };
		l_Adjuster.m_FontsDefault = new Font[] { SceneBuild.m_FontDefault };
		l_Adjuster.m_FontsLoRes = new Font[] { SceneBuild.m_FontLoRes };
		l_Adjuster.m_FontsHiRes = new Font[] { SceneBuild.m_FontHiRes };
		l_Adjuster.m_sPathLores = "LoRes/";
		l_Adjuster.m_sPathHires = "HiRes/";

		// the achievements: missions of three
		AchievementFactory l_Factory = SceneBuild.Add<AchievementFactory>("Achievements", null);
		l_Main.m_Achi = l_Factory;
		AchievementHitNumberTimes l_Hit;
		AchievementCombo l_Combo;
		AchievementScore l_Score;

		// Each Achi call passes the mission, the index within the mission, the default text and
		// where the achievement applies; the fields set on the result afterwards complete it.
		l_Hit = Achi<AchievementHitNumberTimes>(l_Factory, 1, 1, "0/10", Achievement.eApplicable.Any);
		l_Hit.m_FruitNeeded = Fruit.eType.Mela;
		l_Hit.m_bCumulative = true;
		l_Combo = Achi<AchievementCombo>(l_Factory, 1, 2, "NO", Achievement.eApplicable.Fruits);
		l_Combo.m_Combo = new Fruit.eType[] { Fruit.eType.Mela, Fruit.eType.Pera, Fruit.eType.Arancia };
		Achi<AchievementLevel>(l_Factory, 1, 3, "0/2", Achievement.eApplicable.Fruits);

		l_Score = Achi<AchievementScore>(l_Factory, 2, 1, "NO", Achievement.eApplicable.Blitz);
		l_Score.m_nScoreRequired = 100;
		l_Hit = Achi<AchievementHitNumberTimes>(l_Factory, 2, 2, "0/20", Achievement.eApplicable.Any);
		l_Hit.m_FruitNeeded = Fruit.eType.Banana;
		l_Hit.m_bCumulative = true;
		Achi<AchievementLevel>(l_Factory, 2, 3, "0/4", Achievement.eApplicable.Fruits);

		l_Hit = Achi<AchievementHitNumberTimes>(l_Factory, 3, 1, "0/30", Achievement.eApplicable.Survival);
		l_Hit.m_FruitNeeded = Fruit.eType.Any;
		l_Combo = Achi<AchievementCombo>(l_Factory, 3, 2, "NO", Achievement.eApplicable.Any);
		l_Combo.m_Combo = new Fruit.eType[] { Fruit.eType.Ciliegia, Fruit.eType.Ciliegia, Fruit.eType.Fragola };
		l_Score = Achi<AchievementScore>(l_Factory, 3, 3, "NO", Achievement.eApplicable.Any);
		l_Score.m_nScoreRequired = 300;

		Achi<AchievementLevel>(l_Factory, 4, 1, "0/6", Achievement.eApplicable.Fruits);
		l_Hit = Achi<AchievementHitNumberTimes>(l_Factory, 4, 2, "0/50", Achievement.eApplicable.Any);
		l_Hit.m_FruitNeeded = Fruit.eType.Papaya;
		l_Hit.m_bCumulative = true;
		l_Score = Achi<AchievementScore>(l_Factory, 4, 3, "NO", Achievement.eApplicable.Blitz);
		l_Score.m_nScoreRequired = 500;
	}
	//------------------------------------------------------------------
	static T Achi<T>(AchievementFactory p_Factory, int p_nMission, int p_nIndex, string p_sDefault, Achievement.eApplicable p_Applicable) where T : Achievement
	{
		// The achievement is a child of the factory named from its mission and index, e.g. (2, 3)
		// gives "Achi2_3" with textures "Missions/Recipes/Recipe2_3" and
		// "Missions/Previews/Preview2_3".
		T l_Achi = SceneBuild.Add<T>("Achi" + p_nMission + "_" + p_nIndex, p_Factory.transform);
		l_Achi.Mission = p_nMission;
		l_Achi.m_sDefault = p_sDefault;
		l_Achi.m_Applicable = p_Applicable;
		l_Achi.m_sTexture = "Missions/Recipes/Recipe" + p_nMission + "_" + p_nIndex;
		l_Achi.m_sTexturePreview = "Missions/Previews/Preview" + p_nMission + "_" + p_nIndex;
		// Items are appended in call order, so the factory lists them mission by mission.
		p_Factory.m_Items.Add(l_Achi);
		return l_Achi;
	}
}
