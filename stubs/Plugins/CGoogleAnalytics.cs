// Stand-in for the Google Analytics plug-in: prints each session and event it is told.
using System;
using UnityEngine;

public class CGoogleAnalytics : MonoBehaviour
{
	public GoogleAnalytics analytics = new GoogleAnalytics();
}

public class GoogleAnalytics
{
	public void TrackSession(bool start) { Console.WriteLine("analytics: session"); }

	public void TrackEvent(string category, string action, string label, int value)
	{
		Console.WriteLine("analytics: " + category + " / " + action + " / " + label + " / " + value);
	}
}
