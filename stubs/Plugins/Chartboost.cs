// Stand-in for the Chartboost Android plugin (Chartboost.CBBinding): no interstitials here, each call is logged.
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		public static void init()
		{
			Debug.Log("Chartboost.CBBinding.init");
		}

		public static void showInterstitial(string location)
		{
			Debug.Log("Chartboost.CBBinding.showInterstitial " + (location ?? "null"));
		}
	}
}
