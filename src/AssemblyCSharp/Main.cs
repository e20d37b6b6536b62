using UnityEngine;

public class Main : SceneMain
{
	public AchievementFactory m_Achi;
	public FacebookBrag m_Facebook;

	string m_sLog = string.Empty;
	Rect m_LogRect = new Rect(.1f, .1f, .8f, .8f);

	//------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();

		m_LogRect.x *= Screen.width;
		m_LogRect.width *= Screen.width;
		m_LogRect.y *= Screen.height;
		m_LogRect.height *= Screen.height;

		Application.RegisterLogCallback(HandleLog);

		if(PlayerPrefs.GetInt(Defines.PP_PledgeVersion) >= 0)
		{
			PlayerPrefs.SetInt(
				Defines.PP_PledgeVersion,
				PlayerPrefs.GetInt(Defines.PP_PledgeVersion) + 1);
		}
	}
	//------------------------------------------------------------------
	protected override void Start()
	{
		base.Start();

#if UNITY_ANDROID
		if(!Defines.PREMIUM)
		{
			// Analytics
			GoogleAnalyticsHelper.Instance.Active = false;

			// Pubblicità
			AdMobAndroid.init("ADMOB_PUBLISHER_ID");
			AdMobAndroid.createBanner(
				AdMobAndroidAd.BANNER,
				AdMobAdPlacement.BottomCenter);

			Chartboost.CBBinding.init();
		}
#endif
	}
	//------------------------------------------------------------------
	protected override void OnLevelWasLoaded()
	{
		base.OnLevelWasLoaded();

		((SceneSubFc)m_SceneLoaded).AF = m_Achi;
		((SceneSubFc)m_SceneLoaded).FB = m_Facebook;
	}	
	//------------------------------------------------------------------
	void HandleLog(string logString, string stackTrace, LogType type)
	{
		m_sLog = logString + "\n" + m_sLog;
	}
	//------------------------------------------------------------------
	void OnGUI()
	{
		if(m_sLog != string.Empty)
		{
			GUI.depth = 0;
			GUI.Label(m_LogRect, m_sLog);
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(!Defines.PREMIUM)
			{
#if UNITY_ANDROID
				AdMobAndroid.destroyBanner();
#endif
			}

			Application.Quit();
		}
	}
} //EndCLASS
