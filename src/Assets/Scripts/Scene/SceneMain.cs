/*
 * Scene controller that persists across level loads. Start marks every existing object to survive
 * loads, then requests the first scene. SceneLoad enters SubSceneTransition, which shows the
 * loading screen. Its Opened event moves to SubScene, which loads the chosen level. After the
 * load, the first SceneSub found is hooked up: its Exit requests the next scene, and its Loaded
 * hides the loading screen.
 */
using UnityEngine;
using System;

public class SceneMain : MonoBehaviour
{
	private enum eState { Idle, SubSceneTransition, SubScene }
	private eState m_StateCurrent;
	
	private String m_sSceneChosen = String.Empty;
	public Frame2dManagerWithTweens m_LoadingScreen;
	
	public string FirstSceneName;
	
	protected SceneSub m_SceneLoaded;
	
	protected virtual void Awake()
	{
		InitTweens();	
	}
	
	protected virtual void Start()
	{       
		// Everything present at this point, including the loading screen, survives later level
		// loads.
		foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
			DontDestroyOnLoad(go); 
		
		m_LoadingScreen.Opened += Handle_FadeIn;
		SceneLoad(FirstSceneName);
	}

	protected virtual void InitTweens()
	{
		TweenUser tw = m_LoadingScreen.GetComponent(typeof(TweenUser)) as TweenUser;

		TweenFrameColor pColorIn = new TweenFrameColor();
		TweenFrameColor pColorOut = new TweenFrameColor();
		
		// Two colour tweens are registered under indices 0 and 1: to opaque white over 0.5 s, and
		// to zero alpha over 0.75 s.
		pColorIn.Init(new float[]{ 1, 1, 1, 1 }, TweenEase.eFunction.Linear, 0.5f, 0, Tween.eTransform.Absolute);
		tw.AddTween(pColorIn, 0);
		
		pColorOut.Init(new float[]{ 1, 1, 1, 0 }, TweenEase.eFunction.Linear, 0.75f, 0, Tween.eTransform.Absolute);
		tw.AddTween(pColorOut, 1);
	}
	
	private void Handle_FadeIn(object sender)
	{     
		State = eState.SubScene;
	}
	
	protected virtual void OnLevelWasLoaded()
	{
		// A load that SceneLoad did not request only hides the loading screen.
		if(m_sSceneChosen == String.Empty)
		{
			m_LoadingScreen.Draw = false;
			return;
		}
		
		m_SceneLoaded = null;
		
		foreach(GameObject go in FindObjectsOfType(typeof(GameObject)))
		{
			m_SceneLoaded = go.GetComponent("SceneSub") as SceneSub;
			if(m_SceneLoaded != null)
				break;
		}
		
		if(m_SceneLoaded == null)
		{
			Debug.LogWarning("SceneMain::OnLevelWasLoaded: SceneSub not found.");
			return;
		}

		m_SceneLoaded.Exit += SceneLoad;
		m_SceneLoaded.Loaded += Handle_Loaded;
		m_SceneLoaded.Exception += Handle_SubSceneException;
	}
	
	private void Handle_Loaded(object sender)
	{      
		m_LoadingScreen.Draw = false;
	}
	
	protected virtual void Handle_SubSceneException(string p_sException)
	{
		Debug.LogWarning(p_sException);
	}	
	
	public void SceneLoad(string p_sScene)
	{
		// Requests made while a transition is pending are dropped; after LoadLevel the state stays
		// SubScene, so the next request is accepted.
		if(State == eState.SubSceneTransition)
			return;

		m_sSceneChosen = p_sScene;
		State = eState.SubSceneTransition;                    
	}
	
	private eState State
	{
		get
		{
			return m_StateCurrent;
		}
		set
		{
			m_StateCurrent = value;
			switch(m_StateCurrent)
			{	
			case eState.SubSceneTransition:
				// If the loading screen is already drawn and finished opening, no Opened event
				// will follow, so the load proceeds at once.
				if(m_LoadingScreen.Draw && !m_LoadingScreen.Opening)
					Handle_FadeIn(m_LoadingScreen);
				else
					m_LoadingScreen.Draw = true;
				break;
				
			case eState.SubScene:
            	Application.LoadLevel(m_sSceneChosen);
				break;
			}
		}
	}

}
