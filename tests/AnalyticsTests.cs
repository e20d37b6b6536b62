/*
 * Checks that GoogleAnalyticsHelper sends nothing while inactive and exactly one hit once it is
 * active. The hit goes to a loopback HttpListener that Host's URL rewrite puts in place of the
 * analytics address. The test then checks the hit's query parameters and cookie fields, and
 * restores the helper's static instance and the rewrite.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
	[Fact]
	public void LogSendsItsHitOnlyWhenActive()
	{
		Game.Init();
		List<string> l_sHits = new List<string>();
		string l_sUrl;
		// The handler runs on the listener's task, so the list is locked while a URL is added.
		HttpListener l_Listener = Game.Listen((c, b) => { lock(l_sHits) l_sHits.Add(c.Request.RawUrl); return string.Empty; }, out l_sUrl);
		Host.UrlRewrites["http://www.google-analytics.com/"] = l_sUrl;
		GoogleAnalyticsHelper l_Previous = GoogleAnalyticsHelper.Instance;

		GoogleAnalyticsHelper l_Helper = new GameObject("Analytics").AddComponent<GoogleAnalyticsHelper>();
		l_Helper.domain = "fruits.example";
		l_Helper.accountid = "UA-1-1";
		l_Helper.Log("Menu", "Mode", "Blitz");
		Host.Run(0.1f);
		Assert.Empty(l_sHits);
		l_Helper.Active = true;
		CultureInfo l_Culture = CultureInfo.CurrentCulture;
		// The send happens under an Arabic culture, so any culture-dependent formatting would
		// break the digits asserted in "(3)" and in the epoch.
		CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
		l_Helper.Log("Menu", "Mode", "Blitz", "Level", 3);
		Host.Run(0.1f);
		CultureInfo.CurrentCulture = l_Culture;

		string l_sHit = Assert.Single(l_sHits);
		Assert.StartsWith("/__utm.gif?utmwv=", l_sHit);
		Assert.Contains("&utmhn=fruits.example&", l_sHit);
		Assert.Contains("&utmp=Menu&utmac=UA-1-1&", l_sHit);
		Assert.Contains("&utme=5(Mode*Blitz*Level)(3)&utmt=event", l_sHit);
		Assert.Contains("utmcc=__utma%3D" + PlayerPrefs.GetString("utCookie") + ".", l_sHit);
		// The number in the __utmz cookie must be a Unix time within the last five seconds.
		long l_nEpoch = long.Parse(Regex.Match(l_sHit, "__utmz%3D" + PlayerPrefs.GetString("utCookie") + @"\.(\d+)\.2\.2\.2\.utmcsr").Groups[1].Value);
		Assert.InRange(l_nEpoch, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		Host.UrlRewrites.Remove("http://www.google-analytics.com/");
		l_Listener.Stop();
		// The private static instance field is set back to the helper that was there before this
		// test.
		typeof(GoogleAnalyticsHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, l_Previous);
		Object.Destroy(l_Helper.gameObject);
		Host.Step();
	}
}
