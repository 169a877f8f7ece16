/*
 * Drives one on-screen key. It takes its AudioClip from the spawn object's note array by matching
 * clip name to the key's note number, and reloads it whenever SongState.instrument changes. Press
 * plays at full volume and shows the pressed sprite. Each Update fades the sound and restores the
 * idle look once a frame passes without Press, and raycasts upward to tint the key and latch a
 * nearby note in ob. Press destroys a latched note and sets SongState.play.
 */
using UnityEngine;

public class PianoKey : MonoBehaviour {
	
    public Sprite onSprite;
    public Sprite off;
    public AudioClip a_note;
    public bool push = false;
    /// <summary>
    /// Set when Press consumes a latched note and cleared once the key is idle, so one held press
    /// consumes one note only.
    /// </summary>
    public bool note_push = false;
	public bool enab = false;
	public int note;
	public string instrument;
	private GameObject ob;
	
	
	// Use this for initialization
	void Start () {
	
        gameObject.GetComponent<SpriteRenderer>().sprite = onSprite;
		spawn k = GameObject.Find("spawn").GetComponent<spawn>();
		
		// Matches by clip name, e.g. note 60 picks the clip named "60"; with several matches the
		// last wins, with none the clip is left as it was.
		for (int i = 0; i < k.note.Length; i++)
		{
			if(k.note[i].name == note.ToString())
			{
				gameObject.GetComponent<AudioSource>().clip  = k.note[i];
			}
		}
		instrument = SongState.instrument;
    }
	
	public void Press () {
        if(ob != null && !note_push)
        {
            Destroy(ob);
            ob = null;
            SongState.play = true;
            note_push = true;
        }
        // A stopped clip starts here; if the volume had faded, the next block restarts it at 1, so
        // a repeat press during a fade replays at full volume.
        if (!audio.isPlaying)
        {
            audio.Play();
        }
        if (audio.volume != 1 && audio.isPlaying)
        {
        audio.Play();
        audio.volume = 1;
        }		
	    gameObject.GetComponent<SpriteRenderer>().sprite = off;
		push = true;
		enab = true;
    }
	
	// Update is called once per frame
	void Update () {
		if(instrument != SongState.instrument)
		{
			
			spawn k = GameObject.Find("spawn").GetComponent<spawn>();
			
			for (int i = 0; i < k.note.Length; i++)
			{
				if(k.note[i].name == note.ToString())
				{
					gameObject.GetComponent<AudioSource>().clip  = k.note[i];
				}
			}
			instrument = SongState.instrument;
		}
		
		// Idle this frame but pressed before: volume drops 0.01 per frame, so from 1 it is silent
		// after 100 frames.
		if(!enab && push)
		{
            if (audio.volume > 0) audio.volume -= 0.01f;
            if(audio.volume <= 0) audio.volume = 0;
			gameObject.GetComponent<SpriteRenderer>().sprite = onSprite;
            gameObject.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            note_push = false;
		}
        if (ob == null)
        {
            // The 1.5-unit ray only tints the key with a note's colour; the 0.5-unit ray below
            // latches a note into ob, the last hit in the array if several.
            RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector2.up, 1.5f);
            foreach (RaycastHit2D col in hits)
            {
                if (col.collider != null)
                {
                    if (col.collider.tag == "note")
                    {
                        gameObject.GetComponent<SpriteRenderer>().color = col.collider.GetComponent<notes>().color;
                    }
                }
            }


            hits = Physics2D.RaycastAll(transform.position, Vector2.up, 0.5f);
            foreach (RaycastHit2D col in hits)
            {
                if (col.collider != null)
                {
                    if (col.collider.tag == "note")
                    {
                        ob = col.collider.gameObject;
                    }
                }
            }

		}
		if(ob != null)
		{
           // A latched note that has lost its Collider2D is dropped and the idle sprite restored.
           if(ob.GetComponent<Collider2D>() != null){
            if(ob.GetComponent<notes>().Channel == 1) gameObject.GetComponent<SpriteRenderer>().sprite = off;
            }else{
               ob = null;
            gameObject.GetComponent<SpriteRenderer>().sprite = onSprite;
            }
		}
		// Cleared each frame, so enab reflects only a Press since this Update.
		enab = false;
	}
	
    void OnCollisionStay2D(Collision2D obj)
    {
        if(obj.collider.tag == "note")
        {
            if(obj.collider.GetComponent<notes>().push)
            {
                if(obj.collider.GetComponent<notes>().Channel == 1)
                {
                    SongState.play = false;
                    ob = obj.gameObject;
                }
            }

            if (!obj.collider.GetComponent<notes>().push)
            {
                obj.collider.GetComponent<notes>().play();
            }

            if(SongState.mode == 1 && obj.collider.GetComponent<notes>().Channel == 1)
            {
                Destroy(obj.collider.gameObject);
                SongState.play = true;
            } 
            if (SongState.mode == 0)
            {
                obj.collider.GetComponent<notes>().play();
                SongState.play = true;
            }
        }
    }
	
	 
}
