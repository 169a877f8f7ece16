// Stand-in for the Chartboost plug-in: there is no ad network here, so every interstitial request is answered NO_AD_FOUND.
using System;

public class ChartboostAd
{
	static ChartboostAd instance;

	public static ChartboostAd Instance()
	{
		if (instance == null) instance = new ChartboostAd();
		return instance;
	}

	public void ShowInterstitialAd(string location)
	{
		Console.WriteLine("ads: Chartboost interstitial " + location);
		ChartboostAdAgent.FailedToReceiveAdInterstitial(location, "NO_AD_FOUND");
	}
}
