/*
 * Relays the static ad events of ChartboostAdAgent into log lines. Awake hands a class-wide flag
 * and this GameObject to ChartboostAdAgent.RetainGameObject, then calls ChartboostAd.Instance().
 * OnEnable attaches sixteen handlers and OnDisable detaches the same sixteen. Each handler logs
 * when debug is set. The failed-interstitial handler also reacts to a "NO_AD_FOUND" error by
 * showing an AdmobAd interstitial instead.
 */
using UnityEngine;

public class ChartboostAdListener:MonoBehaviour {
	/// <summary>
	/// When false, every handler skips its Debug.Log call, but the NO_AD_FOUND fallback still runs.
	/// </summary>
	public bool debug = true;
	/// <summary>
	/// Static, so all instances of this component share one flag; it is passed by ref, so a change
	/// RetainGameObject makes is seen by every later Awake.
	/// </summary>
	private static bool _instanceFound = false;
    void Awake() 
	{
		ChartboostAdAgent.RetainGameObject(ref _instanceFound, gameObject);

		ChartboostAd.Instance();
	}
	
	void OnEnable()
	{
		// Static events hold a reference to this instance; each += here has a matching -= in
		// OnDisable, so a disabled listener stops receiving callbacks and re-enabling does not
		// subscribe twice.
		ChartboostAdAgent.OnReceiveAdMoreApps += OnReceiveAdMoreApps;
		ChartboostAdAgent.OnFailedToReceiveAdMoreApps += OnFailedToReceiveAdMoreApps;
		ChartboostAdAgent.OnPresentScreenMoreApps += OnPresentScreenMoreApps;
		ChartboostAdAgent.OnDismissScreenMoreApps += OnDismissScreenMoreApps;

		ChartboostAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
		ChartboostAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
		ChartboostAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
		ChartboostAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;

		ChartboostAdAgent.OnAdMoreAppsClicked += OnAdMoreAppsClicked;
		ChartboostAdAgent.OnAdInterstitialClicked += OnAdInterstitialClicked;

		ChartboostAdAgent.OnReceiveAdRewardedVideo += OnReceiveAdRewardedVideo;
		ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo += OnFailedToReceiveAdRewardedVideo;
		ChartboostAdAgent.OnPresentScreenRewardedVideo += OnPresentScreenRewardedVideo;
		ChartboostAdAgent.OnDismissScreenRewardedVideo += OnDismissScreenRewardedVideo;
		ChartboostAdAgent.OnAdRewardedVideoCompleted += OnAdRewardedVideoCompleted;
		ChartboostAdAgent.OnAdRewardedVideoClicked += OnAdRewardedVideoClicked;
	}
	
	void OnDisable()
	{
		// Must remove exactly the handlers added in OnEnable; one left out would keep firing after
		// this component is disabled.
		ChartboostAdAgent.OnReceiveAdMoreApps -= OnReceiveAdMoreApps;
		ChartboostAdAgent.OnFailedToReceiveAdMoreApps -= OnFailedToReceiveAdMoreApps;
		ChartboostAdAgent.OnPresentScreenMoreApps -= OnPresentScreenMoreApps;
		ChartboostAdAgent.OnDismissScreenMoreApps -= OnDismissScreenMoreApps;
		
		ChartboostAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
		ChartboostAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
		ChartboostAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
		ChartboostAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
		
		ChartboostAdAgent.OnAdMoreAppsClicked -= OnAdMoreAppsClicked;
		ChartboostAdAgent.OnAdInterstitialClicked -= OnAdInterstitialClicked;
		
		ChartboostAdAgent.OnReceiveAdRewardedVideo -= OnReceiveAdRewardedVideo;
		ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo -= OnFailedToReceiveAdRewardedVideo;
		ChartboostAdAgent.OnPresentScreenRewardedVideo -= OnPresentScreenRewardedVideo;
		ChartboostAdAgent.OnDismissScreenRewardedVideo -= OnDismissScreenRewardedVideo;
		ChartboostAdAgent.OnAdRewardedVideoCompleted -= OnAdRewardedVideoCompleted;
		ChartboostAdAgent.OnAdRewardedVideoClicked -= OnAdRewardedVideoClicked;
	}
	
	private void OnReceiveAdMoreApps(string location)
	{
		// GetType() gives the runtime type, so for location "Default" this logs
		// "ChartboostAdListener - OnReceiveAdMoreApps() Fired. Location: Default".
		if (debug) Debug.Log(GetType().ToString() + " - OnReceiveAdMoreApps() Fired. Location: " + location);
	}
	
	private void OnFailedToReceiveAdMoreApps(string location, string err)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdMoreApps() Fired. Location: " + location + ", Error: " + err);
	}
	
	private void OnPresentScreenMoreApps(string location)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnPresentScreenMoreApps() Fired. Location: " + location);
	}
	
	private void OnDismissScreenMoreApps(string location)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnDismissScreenMoreApps() Fired. Location: " + location);
	}
	
	private void OnReceiveAdInterstitial(string location)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnReceiveAdInterstitial() Fired. Location: " + location);
	}
	
	private void OnFailedToReceiveAdInterstitial(string location, string err)
	{
		// IndexOf > -1 means err contains "NO_AD_FOUND" anywhere in it; other errors are only
		// logged. err must be non-null, since IndexOf is called on it first.
		if (err.IndexOf ("NO_AD_FOUND") > -1)
        {
            // Falls back within the same callback: Init with AdCounters.giad, then load, then
            // show, in that order.
            AdmobAd.Instance().Init (AdCounters.giad);
            AdmobAd.Instance().LoadInterstitialAd();
            AdmobAd.Instance().ShowInterstitialAd();
            // Each fallback moves one count from AdCounters.cb to AdCounters.am, e.g. cb 3, am 0
            // becomes cb 2, am 1.
            AdCounters.cb--;
            AdCounters.am++;
        }
		if (debug) Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdInterstitial() Fired. Location: " + location + ", Error: " + err);
	}
	
	private void OnPresentScreenInterstitial(string location)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnPresentScreenInterstitial() Fired. Location: " + location);
	}
	
	private void OnDismissScreenInterstitial(string location)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnDismissScreenInterstitial() Fired. Location: " + location);
	}
	
	private void OnAdMoreAppsClicked(string location)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnAdMoreAppsClicked() Fired. Location: " + location);
	}
	
	private void OnAdInterstitialClicked(string location)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnAdInterstitialClicked() Fired. Location: " + location);
	}
	
	private void OnReceiveAdRewardedVideo(string location)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnReceiveAdRewardedVideo() Fired. Location: " + location);
	}
	
	private void OnFailedToReceiveAdRewardedVideo(string location, string err)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnFailedToReceiveAdRewardedVideo() Fired. Location: " + location + ", Error: " + err);
	}
	
	private void OnPresentScreenRewardedVideo(string location)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnPresentScreenRewardedVideo() Fired. Location: " + location );
	}
	
	private void OnDismissScreenRewardedVideo(string location)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnDismissScreenRewardedVideo() Fired. Location: " + location);
	}
	
	/// <summary>
	/// The reward value passed with the completion event is only logged here.
	/// </summary>
	private void OnAdRewardedVideoCompleted(string location, int reward)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnAdRewardedVideoCompleted() Fired. Location: " + location + ", reward: " + reward);
	}
	
	private void OnAdRewardedVideoClicked(string location)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnAdRewardedVideoClicked() Fired. Location: " + location);
	}
}
