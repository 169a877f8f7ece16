/*
 * Turns a song file into spawned note objects: LoadBin (or LoadBack for XML) fills the tick-sorted
 * midi array and sets ready and load, and the spawn loops then instantiate g_note copies whose x
 * position, sprite, color and audio clip come from each event's note number. In modes 0, 1 and 2
 * FixedUpdate spawns every event whose Tick the counter c has reached and then advances c by
 * SongState.tempo; in mode 3 Update spawns one event per frame, laid out by tick. reset rewinds
 * playback, and LoadSong restarts it with a new file. Once the last event has spawned and no note
 * or replay objects remain, Update either shows the endlevel object and ads or, in demo2, returns
 * to the select_melody scene. Mode, play flag, tempo and play count are shared through static
 * SongState fields.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using UnityEngine;

public class spawn : MonoBehaviour
{
	/// <summary>
	/// Prefab that Update instantiates under the Main Camera when a song has finished.
	/// </summary>
	public GameObject endlevel;

	/// <summary>
	/// Sprites indexed by pitch class. Indices 0 to 6 are the naturals (pitch classes 0, 2, 4, 5,
	/// 7, 9, 11) and 7 to 11 are the sharps (1, 3, 6, 8, 10), so at least 12 entries are needed.
	/// </summary>
	public Sprite[] sp_note;
	/// <summary>
	/// Colors with the same indexing as sp_note; the mode 3 path uses only these and keeps the
	/// prefab's sprite.
	/// </summary>
	public Color32[] sp_color;
	/// <summary>
	/// Note prefab; the spawn paths read its notes, SpriteRenderer and AudioSource components, and
	/// its ParticleSystem for channel 2 events.
	/// </summary>
	public GameObject g_note;
	
	/// <summary>
	/// Melody clips for the current instrument, looked up by a name equal to the decimal note
	/// number, e.g. a clip named 60 for note 60.
	/// </summary>
	public AudioClip[] note;
	/// <summary>
	/// Clips from notes/rhodes that replace the melody clip for channel 2 events, matched by the
	/// same name rule.
	/// </summary>
	public AudioClip[] acompo;

	public GameObject text;
	public GameObject author;
	public GameObject name;

	/// <summary>
	/// Scales how fast the tick counter c advances per physics step; mode 2 divides it by 1.2
	/// first.
	/// </summary>
	public float speedFactor = 2f;

	/// <summary>
	/// Built per platform from the data folder; on platforms other than the listed editors, the
	/// Windows player and Android, it is left unchanged.
	/// </summary>
	private string backPath;
	private int loadlevel;

	/// <summary>
	/// Set to Time.fixedTime when reset runs and when LoadBin finishes.
	/// </summary>
	private float old_time;
	
	/// <summary>
	/// One event read from a song file.
	/// </summary>
	public struct midis
	{
		/// <summary>
		/// Position in ticks, compared against the counter c; events are sorted ascending by it.
		/// </summary>
		public int Tick;
		/// <summary>
		/// Note number. Its remainder mod 12 picks the sprite, color and x position, and its
		/// decimal text picks the audio clip. Objects for note 0 are destroyed in modes 0, 2 and 3.
		/// </summary>
		public int Note;
		/// <summary>
		/// Binary files store a whole percentage that is divided by 100 on load, e.g. 80 becomes
		/// 0.8; the XML loader parses the value as given.
		/// </summary>
		public float Volume;
		/// <summary>
		/// Channel 2 marks accompaniment: no sprite, white color, no particle system and a rhodes
		/// clip.
		/// </summary>
		public int Channel;
	}

	/// <summary>
	/// Event list, sorted by Tick after LoadBin.
	/// </summary>
	public midis[] midi;

    /// <summary>
    /// Number of events to spawn; each spawn loop stops when c_i reaches it.
    /// </summary>
    public int count_midi;
	/// <summary>
	/// Spawning runs only while this is true; it is cleared when the last event is spawned.
	/// </summary>
	private bool ready;
	/// <summary>
	/// Playback position in ticks, advanced by every FixedUpdate step in modes 0 to 2.
	/// </summary>
	private float c = 0f;
	/// <summary>
	/// Index of the next event to spawn.
	/// </summary>
	private int c_i;

    /// <summary>
    /// Read from the first four bytes of a binary file; the counter advance uses SongState.tempo
    /// instead.
    /// </summary>
    public int tempo = 0;

    /// <summary>
    /// True once a loader has finished; Update needs it before it can end the level.
    /// </summary>
    public bool load;
	
	
	/// <summary>
	/// Loads another song while the scene runs. LoadBin runs synchronously only until it waits on
	/// the download, so reset runs first and sets ready. The two assignments after reset then hold
	/// off spawning and the end-of-level check until LoadBin sets ready and load again.
	/// </summary>
	public void LoadSong(string url)
	{


        author.GetComponent<TextMesh>().text = SongState.author;
        name.GetComponent<TextMesh>().text = SongState.name;
		
		StartCoroutine(LoadBin(url));
        reset();
        ready = false;
        load = false;
	}


	/// <summary>
	/// Loads both clip sets, then either loads the selected song through level or, in demo mode,
	/// queues the bundled LOGO-SONG.bin with a fixed title, mode 0 and tempo 80.
	/// </summary>
	private void Start()
	{
        
		note = Resources.LoadAll<AudioClip>("notes/" + SongState.instrument);
		
		acompo = Resources.LoadAll<AudioClip>("notes/rhodes");


        // An empty author or name leaves the text meshes as they were set in the scene.
        if (SongState.author != string.Empty)
            author.GetComponent<TextMesh>().text = SongState.author;

        if (SongState.name != string.Empty)
            name.GetComponent<TextMesh>().text = SongState.name;

        c = 0f;

		// One zeroed entry, so midi[0] can be read before any file has finished loading.
		midi = new midis[1];

        if (!SongState.demo)
        level();

        if (SongState.demo)
        {
            // Editors and the Windows player read StreamingAssets through a file URL; Android
            // reads it from inside the package with a jar URL.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                backPath = "file://" + Application.dataPath + "/StreamingAssets/" + "LOGO-SONG.bin";
            else if (Application.platform == RuntimePlatform.Android)
                backPath = "jar:file://" + Application.dataPath + "!/assets/" + "LOGO-SONG.bin";
            
            SongState.loadsong(backPath, "Tap here", "select song", 120);
 
            // With demo cleared, later starts of this component go through level instead.
            SongState.demo = false;
            SongState.mode = 0;
            SongState.tempo = 80;
            c = 0f;
            
            acompo = Resources.LoadAll<AudioClip>("notes/rhodes");
            



            StartCoroutine(LoadBin(backPath));
            
        }
        SongState.play = true;
        SongState.spawn = gameObject;

        // Counts plays. Update shows an ad and zeroes this count once it exceeds 2.
        SongState.count_played = SongState.count_played + 1;

    }

	/// <summary>
	/// Resets SongState.MeasureIndex and schedules itself again 10 seconds later, so once called it
	/// repeats every 10 seconds.
	/// </summary>
	void bit()
	{
		SongState.MeasureIndex = 0;
		Invoke("bit", 10f);
	}

	/// <summary>
	/// Reloads only the melody clips after SongState.instrument changes; the accompaniment clips
	/// are kept.
	/// </summary>
	public void reloadinstrument()
    {

        note = Resources.LoadAll<AudioClip>("notes/" + SongState.instrument);
	}


    /// <summary>
    /// Rewinds playback. It destroys every object tagged note, zeroes c and c_i and sets ready, so
    /// spawning restarts from the first event on the next step. It also increments the play count
    /// used for ads.
    /// </summary>
    public void reset()
    {
        ready = false;
        c = 0f;
        c_i = 0;
        SongState.play = false;
        //clear
        GameObject[] g = GameObject.FindGameObjectsWithTag("note");
        if (g != null)
        for (int i = 0; i < g.Length; i++)
        {
            DestroyObject(g[i]);
        }

        SongState.play = true;
        ready = true;

        SongState.random_song = false;
        old_time = Time.fixedTime;

        SongState.count_played = SongState.count_played + 1;
    }

    /// <summary>
    /// Spawns note objects on the fixed physics step in modes 1, 0 and 2. Each step spawns every
    /// event whose Tick is at or below c, in sorted order, and then advances c. Example: with
    /// SongState.tempo 80, speedFactor 2 and a fixed step of 0.02 s, c grows by 3.2 ticks per step,
    /// so an event at tick 96 spawns once 30 steps have passed.
    /// </summary>
    private void FixedUpdate()
    {
		
        if(SongState.mode == 1) //composer
        {
            if (ready && SongState.play)
            {
                
                // Events with equal or close ticks spawn in the same step; the loop leaves through
                // the break after the last event.
                while (c >= midi[c_i].Tick && c_i < count_midi)
                {
                    if (c_i < count_midi)
                    {
                        // This starting x is overwritten below by the keyboard position p.
                        GameObject gp = Instantiate(g_note, new Vector3(midi[c_i].Note + 0.35f - 7, transform.position.y, 0), new Quaternion()) as GameObject;
                        gp.GetComponent<notes>().Channel = midi[c_i].Channel;
                        gp.name = "note"+midi[c_i].Note.ToString();


                        // Pitch class: the remainder of Note divided by 12, e.g. 62 - 60 = 2.
                        int pos = midi[c_i].Note - (midi[c_i].Note / 12 * 12);

                        float p = 0;

                        //P конфигурации
                        if (pos == 0)
                        {
                            // Naturals sit one unit apart, seven per octave, so p = index + 7 *
                            // octave. For example, note 62 is pos 2 in octave 5, which gives p = 1
                            // + 35 = 36 and x = 36.5.
                            p = 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[0];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[0];
                        }

                        if (pos == 2)
                        {
                            p = 1 + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[1];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[1];
                        }

                        if (pos == 4)
                        {
                            p = 2 + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[2];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[2];
                        }

                        if (pos == 5)
                        {
                            p = 3 + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[3];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[3];
                        }

                        if (pos == 7)
                        {
                            p = 4 + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[4];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[4];
                        }

                        if (pos == 9)
                        {
                            p = 5 + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[5];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[5];
                        }

                        if (pos == 11)
                        {
                            p = 6 + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[6];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[6];
                        }

                        //Et

                        if (pos == 1)
                        {
                            // Sharps sit halfway between their neighbouring naturals. For example,
                            // note 61 gives p = 0.5 + 35 = 35.5, between 35 for note 60 and 36 for
                            // note 62.
                            p = 0.5f + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[7];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[7];
                        }

                        if (pos == 3)
                        {
                            p = 1.5f + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[8];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[8];
                        }

                        if (pos == 6)
                        {
                            p = 3.5f + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[9];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[9];
                        }

                        if (pos == 8)
                        {
                            p = 4.5f + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[10];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[10];
                        }

                        if (pos == 10)
                        {
                            p = 5.5f + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[11];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[11];
                        }


                        // In this mode the z of 7.77 is replaced straight away by z 0 on the next
                        // line; mode 0 keeps 7.77.
                        gp.transform.position = new Vector3(p + 0.5f, transform.position.y, 7.77f);

                        //new block
                        gp.transform.position = new Vector3(p + 0.5f, transform.position.y, 0f);

                        
                        // If no clip name matches, the prefab's clip stays and volume and
                        // NoteNumber are not set.
                        for (int j = 0; j < note.Length; j++)
                        {
                            if (note[j].name == midi[c_i].Note.ToString())
                            {
                                gp.GetComponent<AudioSource>().clip = note[j];
                                gp.GetComponent<AudioSource>().volume = midi[c_i].Volume;
                                // The name has just matched Note's decimal text, so parsing it
                                // gives Note back.
                                gp.GetComponent<notes>().NoteNumber = int.Parse(note[j].name);

                                //если акомпонимент то clear image
                                if (midi[c_i].Channel == 2)
                                {
                                    gp.GetComponent<SpriteRenderer>().sprite = null;
                                    gp.GetComponent<notes>().color = new Color32(255, 255, 255, 255);
                                }


                            }
                        }


                        // Accompaniment loses its particle system and takes the rhodes clip with
                        // the same name; if several match, the last one wins.
                        if (midi[c_i].Channel == 2)
                        {
                            Destroy(gp.GetComponent<ParticleSystem>());
                            for (int j = 0; j < acompo.Length; j++)
                            {
                                if (acompo[j].name == midi[c_i].Note.ToString())
                                {
                                    gp.GetComponent<AudioSource>().clip = acompo[j];
                                }
                            }
                        }


                    }
                    c_i = c_i + 1;
                    // Reaching the end clears ready, which stops spawning and lets Update check
                    // for the end of the level.
                    if (c_i >= count_midi)
                    {
                        ready = false;
                        break;
                    }
                }
              
				
                // c advances once per fixed step, so it moves at SongState.tempo * speedFactor
                // ticks per second whatever the frame rate, e.g. 80 * 2 = 160.
                c = c + 1 * SongState.tempo * Time.fixedDeltaTime  * speedFactor ;

                
            }
        }
        
        
        
        // Spawns the same way as mode 1, but notes keep z 7.77, and events with note 0 are
        // destroyed right after spawning, so they advance the index without leaving an object.
        if (SongState.mode == 0) //real
        {
            if (ready && SongState.play)
            {

                while (c >= midi[c_i].Tick && c_i < count_midi)
                {
                    if (c_i < count_midi)
                    {
                        GameObject gp = Instantiate(g_note, new Vector3(midi[c_i].Note + 0.35f - 7, transform.position.y, 0), new Quaternion()) as GameObject;
                        
                        gp.GetComponent<notes>().Channel = midi[c_i].Channel;
                        gp.name = "note" + midi[c_i].Note.ToString();


                        int pos = midi[c_i].Note - (midi[c_i].Note / 12 * 12);

                        float p = 0;

                        //P конфигурации
                        if (pos == 0)
                        {
                            p = 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[0];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[0];
                        }

                        if (pos == 2)
                        {
                            p = 1 + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[1];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[1];
                        }

                        if (pos == 4)
                        {
                            p = 2 + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[2];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[2];
                        }

                        if (pos == 5)
                        {
                            p = 3 + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[3];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[3];
                        }

                        if (pos == 7)
                        {
                            p = 4 + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[4];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[4];
                        }

                        if (pos == 9)
                        {
                            p = 5 + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[5];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[5];
                        }

                        if (pos == 11)
                        {
                            p = 6 + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[6];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[6];
                        }

                        //Et

                        if (pos == 1)
                        {
                            p = 0.5f + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[7];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[7];
                        }

                        if (pos == 3)
                        {
                            p = 1.5f + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[8];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[8];
                        }

                        if (pos == 6)
                        {
                            p = 3.5f + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[9];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[9];
                        }

                        if (pos == 8)
                        {
                            p = 4.5f + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[10];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[10];
                        }

                        if (pos == 10)
                        {
                            p = 5.5f + 7f * (midi[c_i].Note / 12);
                            gp.GetComponent<notes>().color = sp_color[11];
                            gp.GetComponent<SpriteRenderer>().sprite = sp_note[11];
                        }


                        gp.transform.position = new Vector3(p + 0.5f, transform.position.y, 7.77f);
                        for (int j = 0; j < note.Length; j++)
                        {
                            if (note[j].name == midi[c_i].Note.ToString())
                            {
                                gp.GetComponent<AudioSource>().clip = note[j];
                                gp.GetComponent<AudioSource>().volume = midi[c_i].Volume;
                                gp.GetComponent<notes>().NoteNumber = int.Parse(note[j].name);

                                //если акомпонимент то clear image
                                if (midi[c_i].Channel == 2)
                                {
                                    gp.GetComponent<SpriteRenderer>().sprite = null;
                                    gp.GetComponent<notes>().color = new Color32(255, 255, 255, 255);
                                }
                            }
                        }

                        if (midi[c_i].Channel == 2)
                        {
                            Destroy(gp.GetComponent<ParticleSystem>());
                            for (int j = 0; j < acompo.Length; j++)
                            {
                                if (acompo[j].name == midi[c_i].Note.ToString())
                                {
                                    gp.GetComponent<AudioSource>().clip = acompo[j];
                                }
                            }
                        }

						if (midi[c_i].Note == 0)
						Destroy(gp);
                    }
                    c_i = c_i + 1;
                    if (c_i >= count_midi)
                    {
                        ready = false;
                        break;
                    }
                }
                c = c + 1 * SongState.tempo * Time.fixedDeltaTime * speedFactor;

                
            }
        }

        //real demo
        if (SongState.mode == 2)
        {
            // Spawns the same way as mode 0, but the particle system of a channel 2 note is
            // removed only when a melody clip matched its name.
            if (ready && SongState.play)
            {
                while (c >= midi[c_i].Tick && c_i < count_midi)
                {
					// The object is created here, before the bounds check below, unlike in the
					// other modes.
					GameObject gp = Instantiate(g_note, new Vector3(midi[c_i].Note + 0.35f - 7, transform.position.y, 0), new Quaternion()) as GameObject;
					gp.GetComponent<notes>().Channel = midi[c_i].Channel;
					gp.name = "note" + midi[c_i].Note.ToString();
                    if (c_i < count_midi)
                    {
						int pos = midi[c_i].Note - (midi[c_i].Note / 12 * 12);
						
						float p = 0;
						
						//P конфигурации
						if (pos == 0)
						{
							p = 7f * (midi[c_i].Note / 12);
							gp.GetComponent<notes>().color = sp_color[0];
							gp.GetComponent<SpriteRenderer>().sprite = sp_note[0];
						}
						
						if (pos == 2)
						{
							p = 1 + 7f * (midi[c_i].Note / 12);
							gp.GetComponent<notes>().color = sp_color[1];
							gp.GetComponent<SpriteRenderer>().sprite = sp_note[1];
						}
						
						if (pos == 4)
						{
							p = 2 + 7f * (midi[c_i].Note / 12);
							gp.GetComponent<notes>().color = sp_color[2];
							gp.GetComponent<SpriteRenderer>().sprite = sp_note[2];
						}
						
						if (pos == 5)
						{
							p = 3 + 7f * (midi[c_i].Note / 12);
							gp.GetComponent<notes>().color = sp_color[3];
							gp.GetComponent<SpriteRenderer>().sprite = sp_note[3];
						}
						
						if (pos == 7)
						{
							p = 4 + 7f * (midi[c_i].Note / 12);
							gp.GetComponent<notes>().color = sp_color[4];
							gp.GetComponent<SpriteRenderer>().sprite = sp_note[4];
						}
						
						if (pos == 9)
						{
							p = 5 + 7f * (midi[c_i].Note / 12);
							gp.GetComponent<notes>().color = sp_color[5];
							gp.GetComponent<SpriteRenderer>().sprite = sp_note[5];
						}
						
						if (pos == 11)
						{
							p = 6 + 7f * (midi[c_i].Note / 12);
							gp.GetComponent<notes>().color = sp_color[6];
							gp.GetComponent<SpriteRenderer>().sprite = sp_note[6];
						}
						
						//Et
						
						if (pos == 1)
						{
							p = 0.5f + 7f * (midi[c_i].Note / 12);
							gp.GetComponent<notes>().color = sp_color[7];
							gp.GetComponent<SpriteRenderer>().sprite = sp_note[7];
						}
						
						if (pos == 3)
						{
							p = 1.5f + 7f * (midi[c_i].Note / 12);
							gp.GetComponent<notes>().color = sp_color[8];
							gp.GetComponent<SpriteRenderer>().sprite = sp_note[8];
						}
						
						if (pos == 6)
						{
							p = 3.5f + 7f * (midi[c_i].Note / 12);
							gp.GetComponent<notes>().color = sp_color[9];
							gp.GetComponent<SpriteRenderer>().sprite = sp_note[9];
						}
						
						if (pos == 8)
						{
							p = 4.5f + 7f * (midi[c_i].Note / 12);
							gp.GetComponent<notes>().color = sp_color[10];
							gp.GetComponent<SpriteRenderer>().sprite = sp_note[10];
						}
						
						if (pos == 10)
						{
							p = 5.5f + 7f * (midi[c_i].Note / 12);
							gp.GetComponent<notes>().color = sp_color[11];
							gp.GetComponent<SpriteRenderer>().sprite = sp_note[11];
						}
						
						
						gp.transform.position = new Vector3(p + 0.5f, transform.position.y, 7.77f);
						
					}

                        for (int j = 0; j < note.Length; j++)
                        {
                            if (note[j].name == midi[c_i].Note.ToString())
                            {
                                gp.GetComponent<AudioSource>().clip = note[j];
                                gp.GetComponent<AudioSource>().volume = midi[c_i].Volume;
                                gp.GetComponent<notes>().NoteNumber = int.Parse(note[j].name);

                                //если акомпонимент то clear image
                                if (midi[c_i].Channel == 2)
                                {
                                    Destroy(gp.GetComponent<ParticleSystem>());
                                    gp.GetComponent<SpriteRenderer>().sprite = null;
                                    gp.GetComponent<notes>().color = new Color32(255, 255, 255, 255);
                                }

                            }
                        }


                    if (midi[c_i].Channel == 2)
                    {

                        for (int j = 0; j < acompo.Length; j++)
                        {
                            if (acompo[j].name == midi[c_i].Note.ToString())
                            {
                                gp.GetComponent<AudioSource>().clip = acompo[j];
                            }
                        }
                    }

					if (midi[c_i].Note == 0)
						Destroy(gp);

                    c_i = c_i + 1;
                    if (c_i >= count_midi)
                    {
                        ready = false;
                        break;
                    }
                }

				// c advances at speedFactor / 1.2, about five sixths of the mode 0 rate. For
				// example, tempo 80, speedFactor 2 and a 0.02 s step give 80 * 0.02 * 1.667 ≈ 2.67
				// ticks per step.
				c = c + 1 * (SongState.tempo) * Time.fixedDeltaTime * (speedFactor/1.2f);

                
            }
        }
    }

	
	/// <summary>
	/// Handles mode 3 and the end of a song. Mode 3 ignores c and spawns one event per frame, so
	/// all notes are laid out at once, with y taken from their tick. After that, each frame checks
	/// whether playback has finished and no note or replay objects are left.
	/// </summary>
	void Update()
    {
        if (SongState.mode == 3)
        {
            if (ready)
            {
                if (c_i < count_midi)
                {
                    GameObject gp = Instantiate(g_note, new Vector3(midi[c_i].Note + 0.35f - 7, transform.position.y, 0), new Quaternion()) as GameObject;
                    gp.GetComponent<notes>().Channel = midi[c_i].Channel;
                    gp.name = "note" + midi[c_i].Note.ToString();


                    int pos = midi[c_i].Note - (midi[c_i].Note / 12 * 12);

                    float p = 0;

                    //P конфигурации
                    if (pos == 0)
                    {
                        // Mode 3 sets only the color; the prefab's sprite is kept.
                        p = 7f * (midi[c_i].Note / 12);
                        gp.GetComponent<notes>().color = sp_color[0];
                    }

                    if (pos == 2)
                    {
                        p = 1 + 7f * (midi[c_i].Note / 12);
                        gp.GetComponent<notes>().color = sp_color[1];
                    }

                    if (pos == 4)
                    {
                        p = 2 + 7f * (midi[c_i].Note / 12);
                        gp.GetComponent<notes>().color = sp_color[2];
                    }

                    if (pos == 5)
                    {
                        p = 3 + 7f * (midi[c_i].Note / 12);
                        gp.GetComponent<notes>().color = sp_color[3];
                    }

                    if (pos == 7)
                    {
                        p = 4 + 7f * (midi[c_i].Note / 12);
                        gp.GetComponent<notes>().color = sp_color[4];
                    }

                    if (pos == 9)
                    {
                        p = 5 + 7f * (midi[c_i].Note / 12);
                        gp.GetComponent<notes>().color = sp_color[5];
                    }

                    if (pos == 11)
                    {
                        p = 6 + 7f * (midi[c_i].Note / 12);
                        gp.GetComponent<notes>().color = sp_color[6];
                    }

                    //Et

                    if (pos == 1)
                    {
                        p = 0.5f + 7f * (midi[c_i].Note / 12);
                        gp.GetComponent<notes>().color = sp_color[7];
                    }

                    if (pos == 3)
                    {
                        p = 1.5f + 7f * (midi[c_i].Note / 12);
                        gp.GetComponent<notes>().color = sp_color[8];
                    }

                    if (pos == 6)
                    {
                        p = 3.5f + 7f * (midi[c_i].Note / 12);
                        gp.GetComponent<notes>().color = sp_color[9];
                    }

                    if (pos == 8)
                    {
                        p = 4.5f + 7f * (midi[c_i].Note / 12);
                        gp.GetComponent<notes>().color = sp_color[10];
                    }

                    if (pos == 10)
                    {
                        p = 5.5f + 7f * (midi[c_i].Note / 12);
                        gp.GetComponent<notes>().color = sp_color[11];
                    }



                    // The next line replaces this position. Its y uses integer division by 48
                    // before scaling, so ticks 96 to 143 all give -3.85 + 2 * 0.4 = -3.05.
                    gp.transform.position = new Vector3(p+0.5f, transform.position.y, 0);

                    //new block

                    gp.transform.position = new Vector3(p + 0.5f, -3.85f + midi[c_i].Tick/48 * 0.4f, 0);

                    // Channel 2 notes are destroyed as soon as their clip is found, and they also
                    // set SongState.play.
                    for (int j = 0; j < note.Length; j++)
                    {
                        if (note[j].name == midi[c_i].Note.ToString())
                        {
                            gp.GetComponent<AudioSource>().clip = note[j];
                            gp.GetComponent<AudioSource>().volume = midi[c_i].Volume;
                            gp.GetComponent<notes>().NoteNumber = int.Parse(note[j].name);

                            //если акомпонимент то clear image
                            if (midi[c_i].Channel == 2)
                            {
                                Destroy(gp.GetComponent<ParticleSystem>());
                                gp.GetComponent<notes>().color = new Color32(255, 255, 255, 255);
                                DestroyObject(gp);
                                SongState.play = true;
                            }
                        }

                        // This check runs on each pass of the clip loop, not only after a match.
                        if (gp.GetComponent<notes>().NoteNumber == 0)
                        {
                            SongState.play = true;
                        }

                        if (midi[c_i].Note == 0)
                            Destroy(gp);

                    }
          
					
				if (midi[c_i].Note == 0)
					Destroy(gp);
					
                }

               

                // One event per frame: c_i advances here whether or not the event passed the
                // bounds check, and ready is cleared at the end without a break.
                c_i = c_i + 1;
                if (c_i >= count_midi)
                {
                    ready = false;
                }
            }
         

        }
		
		
        // Runs in any frame where playback is done, no note or replay objects exist, a load has
        // finished and demo2 is off. It places endlevel next to the Main Camera and sets
        // random_song.
        if (ready == false && GameObject.FindGameObjectsWithTag("note").Length==0 && GameObject.FindGameObjectsWithTag("replay").Length == 0 && load && SongState.demo2==false)
		{
            GameObject gp = Instantiate(endlevel, new Vector3(1.780899f, 0.43016f), new Quaternion()) as GameObject;
            gp.transform.parent = GameObject.Find("Main Camera").transform;
			// The parent is set first, then the world position is set to the camera position plus
			// (1.68, 0.42), replacing the spawn position.
			gp.transform.position = new Vector3(GameObject.Find("Main Camera").transform.position.x + 1.68f, GameObject.Find("Main Camera").transform.position.y + 0.42f);
			
		    SongState.random_song = true;



            // The first level end shows an ad. Later ends show one only once count_played exceeds
            // 2. After it is zeroed, three more increments from Start or reset are needed before
            // the next ad.
            if (SongState.first_adv == false)
            {
				AdCounters.show();
                SongState.first_adv = true;
            
			}	
				
			
				if (SongState.count_played > 2)
				{
					AdCounters.show();
				 
				 SongState.count_played = 0;
				}
            
        }
		// In demo2, the end of the song returns to the select_melody scene in mode 2 instead of
		// showing endlevel.
		if (ready == false && GameObject.FindGameObjectsWithTag("note").Length==0 && GameObject.FindGameObjectsWithTag("replay").Length == 0 && load && SongState.demo2 == true)
		{
            SongState.demo2 = false;
            SongState.mode = 2;
            Application.LoadLevel("select_melody");
        }

    }

        /// <summary>
        /// Comparison for Array.Sort. It is negative when p1 is earlier, so events sort by
        /// ascending Tick; e.g. ticks 10 and 30 give -20. Array.Sort is not stable, so events that
        /// share a tick may not keep their file order.
        /// </summary>
        private int comparet(midis p1, midis p2)
        {
            return (p1.Tick - p2.Tick);

        }
	//---------------- парсинг данных --------------------
	public void level()
	{
		// Builds backPath for out.bin on the listed platforms but loads SongState.url. On any
		// other platform it returns before loading, so ready and load stay unset.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer)
			backPath = "file://" + Application.dataPath + "/StreamingAssets/" + "out.bin";
		else if (Application.platform == RuntimePlatform.Android)
			backPath = "jar:file://" + Application.dataPath + "!/assets/" + "out.bin";
		else
			return;

 		StartCoroutine(LoadBin(SongState.url));
		
	}

	/// <summary>
	/// Downloads the file at path, copies it to a cache file and reads it back. The format is one
	/// 4-byte int tempo followed by 16-byte records of tick, note, volume percent and channel, each
	/// a 4-byte int in the machine's byte order. After the events are sorted, ready and load are
	/// set even when the download failed; in that case count_midi is 0.
	/// </summary>
	public IEnumerator LoadBin(string path)
	{
		
		WWW www = new WWW(path);
		// The coroutine resumes here once the request has finished, successfully or not.
		yield return www;
		int i = 0;
		int max = i;
		if(www.error == null)
		{
			//save
			FileStream fs = new FileStream(Application.temporaryCachePath + "temp.bin", FileMode.Create);
			if(fs != null)
			{
				fs.Write(www.bytes, 0, www.bytes.Length);
				fs.Close();

				fs = new FileStream(Application.temporaryCachePath + "temp.bin", FileMode.Open);
				if(fs != null)
				{
					// The array starts empty and grows by one per record, so loading n records
					// resizes it n times.
					midi = new midis[0];
					i = 0;
					
					bool end = true;


					byte[] b = new byte[4];
					fs.Read(b, 0, 4);
					// Header: the first int is the tempo, e.g. bytes 78 00 00 00 read as 120 on a
					// little-endian machine.
					int tem = BitConverter.ToInt32(b, 0);

                    tempo = tem;
					

					while (end)
					   {
					b = new byte[4];
					  // A read that returns no bytes at the start of a record means end of file
					  // and ends the loop.
					  if(fs.Read(b, 0, 4)<=0)
						break;
					  
						//add
						Array.Resize(ref midi, midi.Length+ 1);

					  
					  int pos = BitConverter.ToInt32(b, 0);
					  
					  
					  fs.Read(b, 0, 4);
					  int note = BitConverter.ToInt32(b, 0);


					  fs.Read(b, 0, 4);
					  int vol = BitConverter.ToInt32(b, 0);
					  
					  fs.Read(b, 0, 4);
					  int ch = BitConverter.ToInt32(b, 0);
					
					
					  midi[i].Tick = pos;
					  midi[i].Note = note;
					  // For example, a stored 75 becomes volume 0.75.
					  midi[i].Volume = vol/100f;
					  midi[i].Channel = ch;
					  
					    if (max < midi[i].Tick)
					      max = midi[i].Tick;
					  
					      i++;
					   end = true;
					   } //while
					
					
					count_midi = i;

					//сортировка 
					Array.Sort(midi, comparet);
					
					
					fs.Close();

				} //fs
			} //fs
			
			
		}//if(www.error == null)

		// Reached after the success path and after a failed download alike.
		ready = true;
        load = true;
		// Assigning count_midi again covers the failed case, where i is still 0.
		count_midi = i;

        old_time = Time.fixedTime;
		
	}

	/// <summary>
	/// Loads an XML song. It counts the m elements to size the array, then reads their t, n and v
	/// attributes as tick, note and volume. Channel is not read, so every event keeps channel 0,
	/// and the events are not sorted.
	/// </summary>
	private IEnumerator LoadBack(string path)
	{
		WWW www = new WWW(path);
		yield return www;
		if (www.error == null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// With a null resolver, external resources referenced by the document are not fetched.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(www.text);
			XmlNodeList dataList = xmlDoc.GetElementsByTagName("m");
			int countgame = dataList.Count;

			// A second pass with a streaming reader over the same text fills the array in document
			// order.
			XmlTextReader xmlReader = new XmlTextReader(new StringReader(www.text));
			xmlReader.XmlResolver = null;
			int max = 0;
			midi = new midis[countgame];
			if (countgame > 0)
			{
				int i = 0;
				while (xmlReader.Read())
				{
					if (xmlReader.Name == "m")
					{
						string t = xmlReader.GetAttribute("t");
						string n = xmlReader.GetAttribute("n");
						string v = xmlReader.GetAttribute("v");

						midi[i].Note = int.Parse(n);
						midi[i].Tick = int.Parse(t);
						// float.Parse uses the current culture's number format.
						midi[i].Volume = float.Parse(v);
						// count_midi is set before i is incremented, so after three elements it is
						// 2.
						count_midi = i;

						if (max < midi[i].Tick)
							max = midi[i].Tick;

						i++;
					}
				}
			}

			// ready and load are set only when the download succeeded.
			ready = true;
			load = true;
			SongState.random_song = false;
		}
	}
}
