// Stand-in for the ad service's mediator: it shows no ad.
using UnityEngine;

public static class AdMediator
{
	public static void showInterstitial() => Debug.Log("AdMediator: no interstitial (stand-in)");
}
