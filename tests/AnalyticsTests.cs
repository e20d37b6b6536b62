using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
	[Fact]
	public void LogSendsItsHitOnlyWhenActive()
	{
		Game.Init();
		TcpListener l_Port = new TcpListener(IPAddress.Loopback, 0);
		l_Port.Start();
		string l_sUrl = "http://127.0.0.1:" + ((IPEndPoint)l_Port.LocalEndpoint).Port + "/";
		l_Port.Stop();
		HttpListener l_Listener = new HttpListener();
		l_Listener.Prefixes.Add(l_sUrl);
		l_Listener.Start();
		List<string> l_sHits = new List<string>();
		Task.Run(() =>
		{
			while(l_Listener.IsListening)
			{
				HttpListenerContext l_Context;
				try { l_Context = l_Listener.GetContext(); } catch { return; }
				lock(l_sHits) l_sHits.Add(l_Context.Request.RawUrl);
				l_Context.Response.Close();
			}
		});
		Host.UrlRewrites["http://www.google-analytics.com/"] = l_sUrl;
		GoogleAnalyticsHelper l_Previous = GoogleAnalyticsHelper.Instance;

		GoogleAnalyticsHelper l_Helper = new GameObject("Analytics").AddComponent<GoogleAnalyticsHelper>();
		l_Helper.domain = "fruits.example";
		l_Helper.accountid = "UA-1-1";
		l_Helper.Log("Menu", "Mode", "Blitz");
		Host.Run(0.1f);
		Assert.Empty(l_sHits);
		l_Helper.Active = true;
		l_Helper.Log("Menu", "Mode", "Blitz", "Level", 3);
		Host.Run(0.1f);

		string l_sHit = Assert.Single(l_sHits);
		Assert.StartsWith("/__utm.gif?utmwv=", l_sHit);
		Assert.Contains("&utmhn=fruits.example&", l_sHit);
		Assert.Contains("&utmp=Menu&utmac=UA-1-1&", l_sHit);
		Assert.Contains("&utme=5(Mode*Blitz*Level)(3)&utmt=event", l_sHit);
		Assert.Contains("utmcc=__utma%3D" + PlayerPrefs.GetString("utCookie") + ".", l_sHit);
		Host.UrlRewrites.Remove("http://www.google-analytics.com/");
		l_Listener.Stop();
		typeof(GoogleAnalyticsHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, l_Previous);
		Object.Destroy(l_Helper.gameObject);
		Host.Step();
	}
}
