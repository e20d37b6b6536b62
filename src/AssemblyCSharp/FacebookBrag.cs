using UnityEngine;
using System.Collections;

public class FacebookBrag : Frame2dManager
{
	const int LEVEL_SURVIVAL = (int)LevelController.eMode.Survival;
	const int LEVEL_BLITZ = (int)LevelController.eMode.Blitz;

	bool inUse;
	public string m_sId;
	public string m_sLink;
	public string m_sImage;
	public string m_sAppName;
	public TweenUser m_TweenMessage;

	float m_nBragTimeoutCurrent;
	float m_nBragTimeout = 12;

	bool m_bTimeouting;
	bool m_bAchievement;
	int m_nLevel;
	int m_nScore;

	public event EventWithoutParams FacebookDone;

	void Start()
	{
		inUse = true;

		Draw = false;

		if(!inUse)
			return;

#if UNITY_ANDROID
		FacebookManager.loginSucceededEvent += facebookLoggedIn;
		FacebookManager.loginFailedEvent += Error;
		FacebookManager.customRequestFailedEvent += Error;
		
		FacebookAndroid.init(m_sId);
#endif
		TweenFrameColor tfc0 = new TweenFrameColor();
		TweenFrameColor tfc3 = new TweenFrameColor();

		tfc0.Init(
			new float[] { -1, -1, -1, 1 },
			TweenEase.eFunction.Linear,
			0.1f,
			0.0f,
			Tween.eTransform.Absolute);
		tfc0.SetIgnoredData(new bool[] { true, true, true, false });

		tfc3.Init(
			new float[] { -1, -1, -1, 0 },
			TweenEase.eFunction.Linear,
			1.0f,
			1.0f,
			Tween.eTransform.Absolute);
		tfc3.SetIgnoredData(new bool[] { true, true, true, false });

		m_TweenMessage.AddTween(tfc0, 0);
		m_TweenMessage.AddTween(tfc3, 1);
	}
	//------------------------------------------------------------------
	public void MessageScore(int p_nLevel, int p_nScore)
	{
		if(!inUse) return;

		m_nLevel = p_nLevel;
		m_nScore = p_nScore;
		m_bAchievement = false;
		FacebookTryLogin();
	}
	//------------------------------------------------------------------
	public void MessageMission(int p_nLevel)
	{
		if(!inUse) return;

		m_nLevel = p_nLevel;
		m_bAchievement = true;
		FacebookTryLogin();
	}
	//------------------------------------------------------------------
	void FacebookTryLogin()
	{
		if(!inUse) return;

		m_nBragTimeoutCurrent = m_nBragTimeout;
		m_bTimeouting = true;
#if UNITY_ANDROID
		if(FacebookAndroid.isSessionValid())
			Facebook.instance.graphRequest("me", facebookUsernameGot);
		else
			facebookMustLogin(string.Empty);
#endif
	}
	//------------------------------------------------------------------
	void facebookUsernameGot(string p_sName, object error)
	{
		if(!inUse) return;

		if(error != null)
			facebookMustLogin(string.Empty);
		else if(Draw)
			facebookLoggedIn();
	}
	//------------------------------------------------------------------
	void facebookMustLogin(string unused)
	{
		if(!inUse) return;

		if(!Draw)
			return;
#if UNITY_ANDROID
		FacebookAndroid.logout();
		FacebookAndroid.loginWithRequestedPermissions(new string[] { "publish_stream" });
#endif
	}
	//------------------------------------------------------------------
	void facebookLoggedIn()
	{
		if(!inUse) return;

		if(!Draw)
			return;

		m_nBragTimeoutCurrent = m_nBragTimeout;

		string s = string.Empty;

		if(m_bAchievement)
		{
			s = Localization.Text("FacebookTextAchievements");
			s = s.Replace("$0", m_nLevel.ToString());
		}
		else
		{
			if(m_nLevel == LEVEL_SURVIVAL)
			{
				s = Localization.Text("FacebookTextSurvival");
			}
			else if(m_nLevel == LEVEL_BLITZ)
			{
				s = Localization.Text("FacebookTextBlitz");
			}
			else
			{
				s = Localization.Text("FacebookTextNormal");
			}

			s = s.Replace("$0", m_nScore.ToString());
			s = s.Replace("$1", (m_nLevel + 1).ToString());
		}

		try
		{
#if UNITY_ANDROID
		FacebookAndroid.showPostMessageDialogWithOptions(
			m_sLink,
			m_sAppName,
			m_sImage,
			s);
#endif
		}
		catch(System.Exception e)
		{
			Error(e.Message);
			return;
		}

		StartCoroutine(Done(string.Empty));
	}
	//------------------------------------------------------------------
	public override bool Draw
	{
		get
		{
			return base.Draw;
		}
		set
		{
			base.Draw = value;

			if(!inUse) return;

			if(value)
			{
				((FrameTxtImg)m_Frames[1]).m_LocalizedString = "FacebookStart";
				((FrameTxtImg)m_Frames[1]).UpdateText();
				m_TweenMessage.SequenceStart(0);
			}
		}
	}
	//------------------------------------------------------------------
	void facebookPost()
	{
		if(!inUse) return;

		m_nBragTimeoutCurrent = m_nBragTimeout;

		((FrameTxtImg)m_Frames[1]).m_Text = Localization.Text("FacebookDone");
	}
	//------------------------------------------------------------------
	void Error(string error)
	{
		if(!inUse) return;

		StartCoroutine(Done(Localization.Text("FacebookError")));
	}
	//------------------------------------------------------------------
	IEnumerator Done(string p_sMsg)
	{
		m_bTimeouting = false;

		if(p_sMsg != string.Empty)
		{
			((FrameTxtImg)m_Frames[1]).m_Text = p_sMsg;
		}

		m_TweenMessage.SequenceStart(1);

		yield return new WaitForSeconds(2);

		Draw = false;

		if(FacebookDone != null)
			FacebookDone(this);
	}
	//----------------------------------------------------------------------
	void FixedUpdate()
	{
		if(!inUse) return;
	}
} //EndCLASS
