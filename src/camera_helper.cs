/*
 * Every frame, in edit mode too, sets the orthographic size so the view is
 * targetWidth/pixelsToUnits units wide.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class camera_helper : MonoBehaviour {
	public int targetWidth = 640;
	public float pixelsToUnits = 100;
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
    {
		    int targetHeight = Mathf.RoundToInt(targetWidth / (float)Screen.width * Screen.height);
            camera.orthographicSize = targetHeight/pixelsToUnits/2;
	}
}
