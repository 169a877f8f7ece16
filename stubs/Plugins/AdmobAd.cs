// Stand-in for the AdMob plug-in: prints what it is asked.
using System;

public class AdmobAd
{
	static AdmobAd instance;

	public static AdmobAd Instance()
	{
		if (instance == null) instance = new AdmobAd();
		return instance;
	}

	public void Init(string interstitialUnitId) { Console.WriteLine("ads: AdMob init " + interstitialUnitId); }
	public void LoadInterstitialAd() { Console.WriteLine("ads: AdMob load interstitial"); }
	public void ShowInterstitialAd() { Console.WriteLine("ads: AdMob show interstitial"); }
}
