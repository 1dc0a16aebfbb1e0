// Stand-in for the AdMob plug-in's AdmobAd: it reaches no network and holds at most one ready
// interstitial, printing what happens in place of the ad.
using System;

public class AdmobAd {
	static AdmobAd instance;
	bool ready;

	public static AdmobAd Instance ()
	{
		if (instance == null)
			instance = new AdmobAd ();
		return instance;
	}

	public void LoadInterstitialAd (bool option)
	{
		ready = true;
		Console.WriteLine ("ad loaded");
	}

	public void ShowInterstitialAd ()
	{
		Console.WriteLine (ready ? "ad shown" : "ad not ready");
		ready = false;
	}
}
