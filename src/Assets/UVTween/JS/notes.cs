/*
 * Drives one falling note object: it swaps the note's audio clip when the global instrument
 * changes, moves the note down while SongState.play is set, and plays the note once before tearing
 * it down. Clips are looked up on the object named "spawn" by matching a clip's name to
 * NoteNumber, so clip names must be the decimal note number. Notes on channel 2 fade their volume
 * each physics step and have push cleared.
 */
using UnityEngine;

public class notes : MonoBehaviour
{
    public bool push;
    public float Volume;
    public int NoteNumber;
    public int Channel;
    public Color32 color;
    public string instrument;
	void Start () {
        push = true;
        // Caching the instrument here means FixedUpdate reloads the clip only after
        // SongState.instrument later changes.
        instrument = SongState.instrument;
	}

    void OnBecameVisible()
    {

    }

    /// <summary>
    /// The isPlaying guard makes repeat calls during playback do nothing. The object is scheduled
    /// for destruction two seconds after the first play, while its sprite, colliders and particles
    /// are removed at once so it stops being drawn or hit while the sound continues.
    /// </summary>
    public void play()
    {
        if (!audio.isPlaying)
        {
            audio.Play();
            Destroy(gameObject, 2);

            GetComponent<SpriteRenderer>().sprite = null;
            Destroy(GetComponent<SpriteRenderer>().sprite);
            Destroy(GetComponent<BoxCollider2D>());
            Destroy(GetComponent<BoxCollider2D>());
            Destroy(GetComponent<ParticleSystem>());
        }
    }


	void FixedUpdate () {
        if (instrument != SongState.instrument)
        {
            spawn s = GameObject.Find("spawn").GetComponent<spawn>();
            // This is a linear scan over the spawn clips; if several clips share the name, the
            // last match wins.
            for (int i = 0; i < s.note.Length; i++)
            {
                if (s.note[i].name == NoteNumber.ToString())
                {
                    GetComponent<AudioSource>().clip = s.note[i];
                }
            }
            instrument = SongState.instrument;
        }

        
            if (Channel == 2)
            {
                if (audio.isPlaying)
                {
                    // Volume drops by 0.003 per physics step. At the default 50 steps per second a
                    // full-volume clip would need about 6.7 seconds to reach zero, so within the
                    // 2-second lifetime after play it loses about 0.3.
                    audio.volume -= 0.003f;
                }
            }
        
        transform.rotation = Quaternion.Euler(Vector3.zero);
        if (Channel == 2)
        {
            push = false;
        }
        if (SongState.play)
        {
            if (SongState.mode == 1)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - 2f * Time.fixedDeltaTime, 7.77f);
                SongState.play = true;
               
            }
            if (SongState.mode == 0)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - 2f * Time.fixedDeltaTime, 7.77f);
                SongState.play = true;
            }
            if (SongState.mode == 2)
            {
                
                transform.position = new Vector3(transform.position.x, transform.position.y - 2f * Time.fixedDeltaTime, 7.77f);
            }
            // Mode 3 moves the note 2 units per step regardless of frame time and sets z to 0. It
            // then clamps y at -3.85 and clears the shared SongState.play, which stops every
            // note's movement.
            if (SongState.mode == 3)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y - 2f, 0);
                if (transform.position.y < -3.85f)
                {
                    transform.position = new Vector3(transform.position.x, -3.85f, 0);
                    SongState.play = false;
                }
            }
            // This floor clamp applies in every mode. Because -3.714593 is above mode 3's -3.85
            // stop, a mode-3 note clamped to -3.85 is moved back up to -3.714593 in the same step.
            if (transform.position.y < -3.714593f)
            {
                transform.position = new Vector3(transform.position.x, -3.714593f);
            }
            
        }
	}

}
