/*
 * Keeps static visibility state for the object named valratia. Hide deactivates that object,
 * finding it by name on first use, or quits the application when the last Show passed mode 1. Show
 * relies on the object already cached by Hide.
 */
using UnityEngine;

public static class caltaza
{
	public static bool isConnection = true;

	private static bool show = true;

	private static int mode;

	private static GameObject panel;

	public static bool isShow()
	{
		return show;
	}

	public static void Hide()
	{
		if (mode == 1)
		{
			Application.Quit();
			return;
		}
		if (panel == null)
		{
			panel = GameObject.Find("valratia");
		}
		panel.SetActive(false);
		show = false;
	}

	public static void Show(int mode, string text)
	{
		caltaza.mode = mode;
		panel.SetActive(true);
		show = true;
		if (mode == 1)
		{
			panel.GetComponent<valratia>().setSpriteExit();
		}
	}
}
