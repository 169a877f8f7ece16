// Stand-in for Unity's screen, input and orthographic camera: the host sets the mouse between frames.
namespace UnityEngine
{
	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, Landscape = LandscapeLeft }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static bool held, last;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		/// <summary>
		/// The button argument is ignored, so every button reports the single held flag, whereas
		/// Unity tracks each button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return held && !last; }
		public static bool GetMouseButton(int button) { return held; }
		public static bool GetMouseButtonUp(int button) { return !held && last; }
	}

	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in Host.Objects())
					if (g.tag == "MainCamera" && g.GetComponent<Camera>() != null) return g.GetComponent<Camera>();
				return null;
			}
		}

		/// <summary>
		/// The camera is always orthographic, and the result takes the camera's z; Unity adds
		/// point.z as a distance.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 point)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 at = transform.position;
			return new Vector3(at.x + (point.x - Screen.width / 2f) * unit, at.y + (point.y - Screen.height / 2f) * unit, at.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 at = transform.position;
			return new Vector3((point.x - at.x) / unit + Screen.width / 2f, (point.y - at.y) / unit + Screen.height / 2f, point.z - at.z);
		}
	}
}
