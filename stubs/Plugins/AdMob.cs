// Stand-in for the Prime31 AdMob Android plugin (AdMobAndroid, AdMobAndroidAd, AdMobAdPlacement): no ads here, each call is logged.
using UnityEngine;

public enum AdMobAndroidAd
{
	BANNER
}

public enum AdMobAdPlacement
{
	BottomCenter
}

public static class AdMobAndroid
{
	public static void init(string publisherId)
	{
		Debug.Log("AdMobAndroid.init " + publisherId);
	}

	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		Debug.Log("AdMobAndroid.createBanner " + type + " " + placement);
	}

	public static void destroyBanner()
	{
		Debug.Log("AdMobAndroid.destroyBanner");
	}

	public static void refreshAd()
	{
		Debug.Log("AdMobAndroid.refreshAd");
	}
}
