/*
 * Sends page views and events to Google Analytics as a GET request for its tracking image, built
 * inside a coroutine. Awake keeps a random visitor number persisted in PlayerPrefs and draws a
 * fresh session number each run. Every Log overload fills in defaults and ends in LogThread.
 * Nothing is sent when Active is false, domain is empty or the internet is unreachable.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class GoogleAnalyticsHelper : MonoBehaviour
{	public bool Active ;
	public string accountid;
	public string domain;
	
	private static GoogleAnalyticsHelper instance;
	
	/// <summary>
	/// Stored as a string under "utCookie", so it stays the same across runs.
	/// </summary>
	private long utCookie;
	private long utSession;
	
	#region Init
	void Awake()
	{	instance = this ;
		if(PlayerPrefs.HasKey("utCookie"))
		{	utCookie = long.Parse(PlayerPrefs.GetString("utCookie"));
		}		
		else
		{	utCookie = UnityEngine.Random.Range(10000000, 99999999) ;
			PlayerPrefs.SetString("utCookie", utCookie.ToString());
		}
		// Redrawn on every Awake, so it marks a single run.
		utSession = UnityEngine.Random.Range(10000000, 99999999) ;
	}
	#endregion
	
	#region Singleton 
	public static GoogleAnalyticsHelper Instance
	{	get {return instance ;}
	}
	#endregion
	
	
	#region Log
	/// <summary>
	/// An empty category means only a page view is sent.
	/// </summary>
	public void Log(string p_sPage)
	{	this.Log(p_sPage, string.Empty);
	}
	
	/// <summary>
	/// The action defaults to "-", so a non-empty category is enough to produce an event.
	/// </summary>
	public void Log(string p_sPage, string p_sCategory)
	{	this.Log(p_sPage, p_sCategory, "-");
	}
	
	public void Log(string p_sPage, string p_sCategory, string p_sAction)
	{	this.Log(p_sPage, p_sCategory, p_sAction, string.Empty);
	}
	
	public void Log(string p_sPage, string p_sCategory, string p_sAction, string p_sLabel)
	{   this.Log(p_sPage, p_sCategory, p_sAction, p_sLabel, 0);
	}

	public void Log(string p_sPage, string p_sCategory, string p_sAction, string p_sLabel, int p_nValue)
	{
		// Returns at once; the request finishes over later frames.
		this.StartCoroutine(LogThread(p_sPage, p_sCategory, p_sAction, p_sLabel, p_nValue));
	}
	
	private IEnumerator LogThread(string page, string category, string action, string opt_label, int opt_value)
	{
		if(!Active)
		{	yield break;
		}
		if(this.domain.Length==0) 
		{   Debug.Log("GoogleAnalytics settings not set!"); 
			yield break; 
		}
		if(Application.internetReachability==NetworkReachability.NotReachable) 
		{   Debug.Log("GoogleAnalytics internet not reachable!"); 
			yield break; 
		}
			
		// Seconds since the Unix epoch, used inside the utmz cookie value.
		long l_nToday = GetEpochTime() ;
		long l_nRandom = UnityEngine.Random.Range(1000000000, 2000000000);
		
		string l_sEquals = "%3D" ;
		string l_sSeparator = "%7C";
		string _utma = utCookie+"."+utSession+"."+utSession+"."+utSession+"."+utSession+".2" + WWW.EscapeURL(";") + WWW.EscapeURL("+");
		string cookieUTMZstr = "utmcsr" + l_sEquals + "(direct)" +l_sSeparator + "utmccn" + l_sEquals + "(direct)"+l_sSeparator+"utmcmd" + l_sEquals + "(none)" + WWW.EscapeURL(";");
		string _utmz = utCookie+"."+l_nToday+".2.2.2."+cookieUTMZstr;

		// An empty page falls back to the current scene name.
		if(page.Length==0) page = Application.loadedLevelName;

		Dictionary<string,string> requestParams = new Dictionary<string, string>();
		requestParams.Add("utmwv", "4.6.5");
		requestParams.Add("utmn", l_nRandom.ToString());
		requestParams.Add("utmhn",WWW.EscapeURL(domain));
		requestParams.Add("utmcs","ISO-8859-1");
		requestParams.Add("utmsr",Screen.currentResolution.width+"x"+Screen.currentResolution.height);
		requestParams.Add("utmsc","24-bit");
		requestParams.Add("utmul","nl");
		requestParams.Add("utmje","0");
		requestParams.Add("utmfl","-");
		requestParams.Add("utmdt", WWW.EscapeURL(page));
		requestParams.Add("utmhid",l_nRandom.ToString());
		requestParams.Add("utmr", "-");
		requestParams.Add("utmp", page);
		requestParams.Add("utmac", accountid);
		requestParams.Add("utmcc", "__utma" + l_sEquals + _utma + "__utmz" + l_sEquals + _utmz);
		
		// An event needs both a category and an action. Log("Menu","UI","Click","Play",3) gives
		// "5(UI*Click*Play)(3)", and with no label it gives "5(UI*Click)".
		if(category.Length>0 && action.Length>0)
		{   string eventparams = "5(" + category +"*"+action;

			if(opt_label.Length >0)		
			{	eventparams += "*" + opt_label + ")("+opt_value + ")";	
			}
			else
			{
				eventparams += ")";
			}
			requestParams.Add("utme", eventparams );
			requestParams.Add("utmt", "event");
		}

		ArrayList pageURI = new ArrayList();
		foreach(KeyValuePair<string,string> kvp in requestParams)
		{	pageURI.Add(kvp.Key+"="+kvp.Value);
		}
		string url = "http://www.google-analytics.com/__utm.gif?"+string.Join("&", (string[])pageURI.ToArray(typeof(string)));
		
		WWW w = new WWW(url);
		// Only waits for completion; the response is never read.
		while (!w.isDone)
		{	yield return new WaitForEndOfFrame();
		}
	}
	#endregion
	#region EPOCH TIME
	//Util function to calculate the epoch time for google analytics cookie
	private long GetEpochTime() 
	{
	    TimeSpan l_TimeSinceEpoch = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)) ;
    	// Rebuilds total whole seconds. For 1 day, 2 h, 3 min and 4 s: ((24+2)×60+3)×60+4 = 93784.
    	long t = ((l_TimeSinceEpoch.Days*24+l_TimeSinceEpoch.Hours)*60+l_TimeSinceEpoch.Minutes)*60+l_TimeSinceEpoch.Seconds;
    	return t;
	}
	#endregion

}
