/// <summary>
/// Keeps ad counters; show increments cb, then requests the "Default" interstitial ad.
/// </summary>
public static class AdCounters
{
	public static string giad = "ca-app-pub-0000000000000000/0000000000";
	public static int cb;
	public static int am;

	public static void show()
	{
		cb++;
		ChartboostAd.Instance().ShowInterstitialAd("Default");
	}
}
