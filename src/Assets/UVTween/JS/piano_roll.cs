/*
 * Builds a ten-octave on-screen keyboard, then each frame raycasts at every touch and at the mouse
 * position to press keys or trigger buttons, and moves the camera. The collider tags key, back,
 * play and pianoroll select the action. Hitting pianoroll clears push, which puts the frame into
 * drag mode, where the camera follows the pointer horizontally within min_cam and max_cam.
 * Independently, while channel 1 notes are in range, the camera drifts toward their x span.
 */
using UnityEngine;

public class piano_roll : MonoBehaviour {


    public GameObject part;
    RaycastHit2D hit;
    bool push;
    public GameObject cam;
    /// <summary>
    /// min_cam and max_cam are the horizontal limits for dragging; the auto-follow step further
    /// down does not apply them.
    /// </summary>
    public float min_cam = 5.3f;
    public float max_cam = 64.7f;
    /// <summary>
    /// old_pos holds the pointer's world position at the start of a drag; Vector3.zero marks that
    /// no drag is in progress.
    /// </summary>
    Vector3 old_pos;
    // Use this for initialization
    void Start()
    {
        // Each octave prefab is placed 7 units apart. A child named after a pitch class gets note
        // = octave * 12 + semitone, so "F#" in part-3 becomes note 42 and is renamed F3#.
        for (int i = 0; i < 10; i++)
        {
            GameObject go = Instantiate(part, Vector3.zero, new Quaternion()) as GameObject;
            go.transform.position = new Vector3(i * 7, transform.position.y, 0);
            go.name = "part-" + i;
            foreach (Transform child in go.transform)
            {
                switch (child.name)
                {
                    case "C": child.GetComponent<PianoKey>().note = i * 12; child.name = "C" + i; break;
                    case "C#": child.GetComponent<PianoKey>().note = i * 12 + 1; child.name = "C" + i + "#"; break;
                    case "D": child.GetComponent<PianoKey>().note = i * 12 + 2; child.name = "D" + i; break;
                    case "D#": child.GetComponent<PianoKey>().note = i * 12 + 3; child.name = "D" + i + "#"; break;
                    case "E": child.GetComponent<PianoKey>().note = i * 12 + 4; child.name = "E" + i; break;
                    case "F": child.GetComponent<PianoKey>().note = i * 12 + 5; child.name = "F" + i; break;
                    case "F#": child.GetComponent<PianoKey>().note = i * 12 + 6; child.name = "F" + i + "#"; break;
                    case "G": child.GetComponent<PianoKey>().note = i * 12 + 7; child.name = "G" + i; break;
                    case "G#": child.GetComponent<PianoKey>().note = i * 12 + 8; child.name = "G" + i + "#"; break;
                    case "A": child.GetComponent<PianoKey>().note = i * 12 + 9; child.name = "A" + i; break;
                    case "A#": child.GetComponent<PianoKey>().note = i * 12 + 10; child.name = "A" + i + "#"; break;
                    case "B": child.GetComponent<PianoKey>().note = i * 12 + 11; child.name = "B" + i; break;
                    default: break;
                }
            }
        }
	}
   

    // Update is called once per frame
    void Update()
    {
        // push starts true every frame and is cleared only when a pointer hits the pianoroll, so a
        // drag needs the pointer over the pianoroll every frame.
        push = true;
        
        Touch[] myTouches = Input.touches;
        // Every touch is tested, so several keys can be pressed in one frame; a raycast with a
        // zero direction returns the collider under the point.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Vector3 wp = Camera.main.ScreenToWorldPoint(myTouches[i].position);

            hit = Physics2D.Raycast(wp, Vector2.zero);
            if (hit.collider != null)
            {
                if (hit.collider.tag == "key")
                {
                    hit.collider.GetComponent<PianoKey>().Press();
                }
                if (hit.collider.tag == "back")
                {
                    SongState.demo = false;
                    SongState.demo2 = false;
                    Application.LoadLevel("select_melody");
                }

                // Play resets SongState and sets mode 0, which notes treats as a steady fall of 2
                // units per second.
                if (hit.collider.tag == "play")
                {
                    SongState.reset();
                    SongState.mode = 0;
                }
                if (hit.collider.tag == "pianoroll")
                {
                    push = false;
                }
            }
        }
        // The mouse path runs only when there are no touches, so a frame with touches is handled
        // by the touch loop alone.
        if (Input.GetMouseButton(0) && Input.touchCount == 0 )
        {
            Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            hit = Physics2D.Raycast(wp, Vector2.zero);
            if (hit.collider != null)
            {
                if (hit.collider.tag == "key")
                {
                    hit.collider.GetComponent<PianoKey>().Press();
                }
                if (hit.collider.tag == "back")
                {
                    SongState.demo = false;
                    SongState.demo2 = false;
                    Application.LoadLevel("select_melody");
                }

                if (hit.collider.tag == "play")
                {
                    SongState.reset();
                    SongState.mode = 0;
                }
                if (hit.collider.tag == "pianoroll")
                {
                    push = false;
                }
            }
        }
       
        
        // While not dragging, old_pos follows the mouse, so a drag that starts on the next frame
        // begins from the current point. With touches, old_pos is set only when the first touch
        // begins.
        if ((push ) && Input.touchCount == 0)
        {
            old_pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.touchCount > 0)
        {
        
            if (myTouches[0].phase == TouchPhase.Began)
            {
                old_pos = Camera.main.ScreenToWorldPoint(myTouches[0].position);
            }
        }






        // For auto-follow, the min and max x are collected from channel 1 notes below y 1 in mode
        // 3, or below y 3.46 in other modes. posi_min starts very large so that the first counted
        // note sets it.
        GameObject[] _notes = GameObject.FindGameObjectsWithTag("note");
        
        float posi_max = 0;
        float posi_min = 10000000;

        int count = 0;
        foreach (GameObject _note in _notes)
        {
            if (_note.GetComponent<notes>().Channel == 1)
            {
                if (_note.transform.position.y < 1f && SongState.mode == 3)
                {
                    if (_note.transform.position.x >= posi_max)
                    {
                        posi_max = _note.transform.position.x;
                    }
                    if (_note.transform.position.x <= posi_min)
                    {
                        posi_min = _note.transform.position.x;
                    }
                    count++;
                }

                if (_note.transform.position.y < 3.46f && SongState.mode != 3)
                {
                    if (_note.transform.position.x >= posi_max)
                    {
                        posi_max = _note.transform.position.x;
                    }
                    if (_note.transform.position.x <= posi_min)
                    {
                        posi_min = _note.transform.position.x;
                    }
                    count++;
                }
            }
            
        }
        // The camera moves at 2 units per second to keep both extremes within 4.5 units of its x.
        // For example, with the camera at 10 and notes spanning 3 to 20, 10 < 15.5 moves it right
        // and 10 > 7.5 moves it left, so the two steps cancel in that frame.
        if (count > 0)
        {
            if (cam.transform.position.x < posi_max - 4.5f)
            {
                cam.transform.position = new Vector3(cam.transform.position.x + 2f * Time.deltaTime, cam.transform.position.y, cam.transform.position.z);
            }
            if (cam.transform.position.x > posi_min + 4.5f)
            {
                cam.transform.position = new Vector3(cam.transform.position.x - 2f * Time.deltaTime, cam.transform.position.y, cam.transform.position.z);
            }
        }
        // In drag mode, pos is the first touch or else the mouse. If no pointer is down, old_pos
        // is reset to zero, which ends the drag.
        if (!push)
        {
            Vector3 pos = new Vector3();
            if (Input.touchCount > 0)
            {
                pos = Camera.main.ScreenToWorldPoint(myTouches[0].position);
                if (old_pos == Vector3.zero)
                {
                    old_pos = pos;
                }
            }
            if (Input.GetMouseButton(0) && Input.touchCount == 0)
            {
                pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (old_pos == Vector3.zero)
                {
                    old_pos = pos;
                }
            }
            if (!Input.GetMouseButton(0) && Input.touchCount == 0)
            {
                old_pos = Vector3.zero;
            }
            

            // old_pos is not advanced here, so every frame the drag continues the camera moves by
            // the offset between the drag's start point and the current pointer. Its x is then
            // clamped to the range [min_cam, max_cam].
            if (old_pos != Vector3.zero)
            {
                Vector3 delta = old_pos - pos;
                cam.transform.position = new Vector3(cam.transform.position.x + delta.x, cam.transform.position.y, cam.transform.position.z);
                if (cam.transform.position.x < min_cam)
                {
                    cam.transform.position = new Vector3(min_cam, cam.transform.position.y, cam.transform.position.z);
                }
                if (cam.transform.position.x > max_cam)
                {
                    cam.transform.position = new Vector3(max_cam, cam.transform.position.y, cam.transform.position.z);
                }
            }
        }
        

	}
}
