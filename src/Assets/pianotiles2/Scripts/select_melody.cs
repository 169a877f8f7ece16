/*
 * Drives the song menu: level starts LoadBack, which downloads an XML catalogue into
 * SongState.cats and sets ready, and the next Update lays out category tiles three per row.
 * Tapping a category replaces the tiles with song rows. Tapping play or freeplay writes the choice
 * into SongState and loads the "piano" scene. Tapping demoplay downloads a binary note file
 * through LoadBin, which FixedUpdate then plays through the note clips. Dragging scrolls the
 * camera vertically, and once a drag passes 0.2 units delta_o stops the release from counting as a
 * tap.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;

public class select_melody : MonoBehaviour
{
    public string backPath;
    /// <summary>
    /// Set by LoadBack and by the back button so that the next Update rebuilds the category tiles;
    /// Update clears it after one pass.
    /// </summary>
    public bool ready;

    public GameObject back;

    public GameObject category;
    public GameObject line;

    public GameObject cam;
    public GameObject error;

    public Sprite demo_play;
    public Sprite demo_stop;
    public int select_page;

    /// <summary>
    /// push is true while the button is held, and oldm is the world point where the press began.
    /// </summary>
    public bool push;
    public Vector3 oldm;
    /// <summary>
    /// delta is the offset from the press point, and delta_o becomes true once a drag passes the
    /// threshold, which blocks the tap on release.
    /// </summary>
    public Vector3 delta;
    public bool delta_o;

    /// <summary>
    /// Asks the end of Update to snap the camera back to the top after a category opens.
    /// </summary>
    public bool click_cat;

    public struct MenuCategory
    {
        public string name;

        public string ico;

        public MenuSong[] songs;
    }

    public struct MenuSong
    {
        public string name;

        public string author;

        public string file;

        public string ico;
    }

    public MenuCategory[] cats;

    /// <summary>
    /// -1 shows the category grid; any other value is the index of the open category in
    /// SongState.cats and also shows the back button.
    /// </summary>
    public int select_cat;

    /// <summary>
    /// Vertical extent used to clamp scrolling: the last row index plus 6 in the category grid, and
    /// the number of rows in a song list.
    /// </summary>
    public int count;


    /// <summary>
    /// One note event: t is its position in ticks, n the note number matched against clip names, v
    /// the volume from 0 to 1, and ch the channel; only ch == 1 is played.
    /// </summary>
    public struct midis
    {
        public int t;

            public int n;
        public float v;
        public int ch;
    }

    public midis[] midi;
    public bool midi_ready;
    public int count_midi;
    /// <summary>
    /// Receives the first int of the binary file, while playback timing reads SongState.tempo.
    /// </summary>
    public int tempo;
    /// <summary>
    /// Clip names must equal note numbers as text for FixedUpdate to find them.
    /// </summary>
    public AudioClip[] note;

    /// <summary>
    /// c holds the seconds since playback started, and c_i is the index of the next event to play.
    /// </summary>
    private float c;
    private int c_i;

    /// <summary>
    /// Time.fixedTime when LoadBin finished, the zero point for event times.
    /// </summary>
    private float old_time;

    void Start()
    {

        level();

        cats = new MenuCategory[0];

        select_cat = -1;

        

        note = Resources.LoadAll<AudioClip>("notes/piano");

        delta_o = true;

        print("123".IndexOf("321"));
    }

    void Update()
    {
        //----------------back
        if (select_cat == -1)
        {
            back.SetActive(false);
        }
        else
        {
            back.SetActive(true);
        }
        //---------------------
        if (ready)
        {
            // i is the column, cycling 1 to 3, and num is the row; e.g. index 3 wraps i to 1 and
            // num to 1, which places the tile at x -3.697, y 0.265 - 2.234.
            int i = 0;
            float num = 0;
            for (int index = 0; index < SongState.cats.Length; index++)
            {
                if (index > SongState.cats.Length - 1)
                {
                    break;
                }
                Vector3 v = new Vector3();
                i++;
                if (i == 4)
                {
                    i = 1;
                    num++;
                }

                if (i == 1)
                {
                    v = new Vector3(-3.697f, 0.265f + num * -2.234f);
                }

                if (i == 2)
                {
                    v = new Vector3(0, 0.265f + num * -2.234f);
                }

                if (i == 3)
                {
                    v = new Vector3(3.697f, 0.265f + num * -2.234f);
                }

                
                GameObject esm = Instantiate(category, v, new Quaternion()) as GameObject;
                           
                foreach (Transform child in esm.transform)
                {
                    if (child.name == "name")
                    {
                        child.GetComponent<TextMesh>().text = SongState.cats[index].name;
                    }
                }
                // Lets the tap handler map a tile back to its SongState.cats index.
                esm.GetComponent<idcat>().id = index;
                
                        // The icon loads asynchronously, so the tile keeps its prefab sprite until
                        // the download completes.
                        StartCoroutine(LoadSprite(SongState.cats[index].ico, esm));
                
                // E.g. 7 categories end with num 2, so count is 8 and the camera can scroll down
                // to y -3.5.
                count = (int)(num + 6);
            }
            ready = false;
        }

        if (Input.GetMouseButton(0))
        {
            // The press point is recorded only on the first held frame, so the drag is measured
            // from where it started.
            if (push == false)
                oldm = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            push = true;
        }

        // Taps act on release and only when the press did not turn into a drag.
        if (Input.GetMouseButtonUp(0) && delta_o == false)
        {
            Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.Raycast(mousePosition, Vector3.forward);
            if (hit.collider != null)
            {
                if (hit.collider.tag == "cat")
                {
                    //category
                    select_cat = hit.collider.GetComponent<idcat>().id;
                    cam.transform.position = new Vector3(cam.transform.position.x, 0, cam.transform.position.z);
                    click_cat = true;
                    GameObject[] gos = GameObject.FindGameObjectsWithTag("cat");
                     if (gos != null)
                     {
                            foreach (GameObject go in gos)
                               DestroyObject(go);
                    }

                     // Rows stack one unit apart from y 0.87 downward, and count serves as the row
                     // index and then the total row count.
                     float t = 0.87f;
                     count = 0;

                    int oi = 0;
                    foreach (SongState.SongInfo en in SongState.cats[select_cat].songs)
                    {
                       Vector3 v = new Vector3(0, t - count);
                       GameObject esm = Instantiate(line, v, new Quaternion()) as GameObject;
                        // Song data is copied onto the row and onto its play and demoplay children
                        // so that a tap on any of them carries it.
                        esm.GetComponent<idcat>().url = en.file;
                        esm.GetComponent<idcat>().author = en.author;
                        esm.GetComponent<idcat>().name = en.name;
                        esm.GetComponent<idcat>().tempo = en.tempo;
                        foreach (Transform child in esm.transform)
                       {
                               if (child.name == "Author")
                               {
                                child.GetComponent<TextMesh>().text = en.author;
                               }

                               if (child.name == "SongName")
                               {
                                child.GetComponent<TextMesh>().text = en.name;
                               }
                            if (child.name == "play")
                            {
                                child.GetComponent<idcat>().tempo = en.tempo;
                                    child.GetComponent<idcat>().url = en.file;
                                    child.GetComponent<idcat>().author = en.author;
                                    child.GetComponent<idcat>().name = en.name;
                            }
                            if (child.name == "demoplay")
                            {
                                child.GetComponent<idcat>().url = en.file;
                               child.GetComponent<idcat>().tempo = en.tempo;
                            }
                            if (child.name == "icon")
                            {

                                StartCoroutine(LoadSprite(en.ico, child.gameObject));
                            }
                        }
                       // oi alternates 0 and 1, giving rows alpha 255 and 105 in turn.
                       if (oi == 0)
                        esm.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);

                        if (oi == 1)
                            esm.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 105);

                        oi++;
                        if (oi > 1)
                            oi = 0;

                        count++;
                    }
                }

                if (hit.collider.tag == "freeplay")
                {
                    // Free play clears url and sets placeholder labels before switching scenes.
                    SongState.url = string.Empty;
                    SongState.author = "free play";
                    SongState.name = "Tap here";
                    Application.LoadLevel("piano");
                }

                if (hit.collider.tag == "play")
                {
                    SongState.url = hit.collider.GetComponent<idcat>().url;
                    SongState.author = hit.collider.GetComponent<idcat>().author;
                    SongState.name = hit.collider.GetComponent<idcat>().name;
                    SongState.tempo = hit.collider.GetComponent<idcat>().tempo;

                    foreach (Transform child in hit.collider.transform)
                    {
                        if (child.name == "SongName")
                        {
                            child.name = "Download... Please wait";
                        }
                    }


                    Application.LoadLevel("piano");
                }

                if (hit.collider.tag == "demoplay")
                {
                    bool st = false;
                    //if stop
                    if (hit.collider.GetComponent<SpriteRenderer>().sprite == demo_stop)
                    {
                        st = true;
                        c = 0;
                        c_i = 0;
                        midi_ready = false;
                    }
                    GameObject[] gos = GameObject.FindGameObjectsWithTag("demoplay");

                    foreach (GameObject go in gos)
                    {
                        go.GetComponent<SpriteRenderer>().sprite = demo_play;
                    }

                    if (st == false)
                    {
                        hit.collider.GetComponent<SpriteRenderer>().sprite = demo_stop;
                        SongState.url = hit.collider.GetComponent<idcat>().url;
                        SongState.tempo = hit.collider.GetComponent<idcat>().tempo;
                        midi_ready = false;
                        c = 0;
                        c_i = 0;
                        StartCoroutine(LoadBin(SongState.url));
                    }
                }

                if (hit.collider.tag == "back")
                {
                    
                    // Destroys the song objects and sets ready, so the next Update rebuilds the
                    // category grid.
                    if (select_cat > -1)
                    {

                        GameObject[] gos = GameObject.FindGameObjectsWithTag("play");
                        if (gos != null)
                        {
                            foreach (GameObject go in gos)
                                DestroyObject(go);
                        }
                        ready = true;
                        cam.transform.position = new Vector3(cam.transform.position.x, 0, cam.transform.position.z);
                        select_cat = -1;
                    }
                }

                if (hit.collider.tag == "exit")
                {
                    cam.SetActive(false);
                    caltaza.Show(1, string.Empty);
                }

            }
        }

        if (push)
        {
            // Checks the delta from the previous frame before delta is recomputed below.
            if (delta.y > 0.2f || delta.y < -0.2f)
                delta_o = true;
           
          
              // The camera moves by the vertical gap between the press point and the current
              // point, then is clamped between 0 and -(count - 4.5); e.g. count 10 stops it at
              // -5.5, and with count below 5 it stays at 0.
              delta = oldm - Camera.main.ScreenToWorldPoint(Input.mousePosition);
            cam.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y + delta.y, cam.transform.position.z);
            if (cam.transform.position.y > 0)
                cam.transform.position = new Vector3(cam.transform.position.x, 0, cam.transform.position.z);

            if (cam.transform.position.y < ((count-4.5f)*-1f))
                cam.transform.position = new Vector3(cam.transform.position.x, ((count-4.5f)*-1f), cam.transform.position.z);

            if (count<5)
                cam.transform.position = new Vector3(cam.transform.position.x, 0, cam.transform.position.z);
          
        }

        // Releasing ends the drag and clears the drag state for the next press.
        if (Input.GetMouseButton(0)==false )
        {
            push = false;
            delta_o = false;
            delta = Vector3.zero;
        }


      
            if (ready)
        {
            cam.transform.position = new Vector3(cam.transform.position.x, 0, cam.transform.position.z);
        }

        if (click_cat)
        {

            cam.transform.position = new Vector3(cam.transform.position.x, 0, cam.transform.position.z);
            click_cat = false;
        }
    }

    void FixedUpdate()
    {
     
       

        if (midi_ready)
        {
            c = Time.fixedTime - old_time;
            // An event is due at t * (60 / tempo / 2) / 240 seconds; at tempo 120 that is 0.25 /
            // 240 s per tick, so t 960 falls at 1 s. Every event due by now plays in a single
            // step.
            while (c_i < count_midi && c >= midi[c_i].t * ((60f / SongState.tempo / 2f) / 240f))
            {
                        c = Time.fixedTime - old_time;
                if (c_i < count_midi)
                {
                    // Clips are found by a linear search over names for each event.
                    for (int i = 0; i < note.Length; i++)
                    {
                        c = Time.time - old_time;
                        if (note[i].name == midi[c_i].n.ToString() && midi[c_i].ch == 1)
                        {
                            AudioSource.PlayClipAtPoint(note[i], Vector3.zero, midi[c_i].v);
                        }
                    }
                }

                c_i++; //counter event
                c = Time.fixedTime - old_time;
                // After the last event, playback stops and every demo button goes back to the play
                // icon.
                if (c_i >= count_midi)
                {
                    midi_ready = false;
                    
                        GameObject[] gos = GameObject.FindGameObjectsWithTag("demoplay");
                        
                        foreach (GameObject go in gos)
                        {
                            go.GetComponent<SpriteRenderer>().sprite = demo_play;
                        }
                    break;
                }
            }
        }
        
    }

    public void level()
    {
        // Editors and the Windows player get a local file path, Android a path inside the package,
        // and any other platform returns without starting a download.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {

            backPath = "file://" + Application.dataPath + "/StreamingAssets/songs.xml";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            backPath = "jar:file://" + Application.dataPath + "!/assets/songs.xml";
        }
        else
        { return; }
       
        StartCoroutine(LoadBack("http://songs.example/pianosongs/songs.xml"));
    }

    IEnumerator LoadBack(string path)
    {

        WWW www = new WWW(path);
        yield return www;
        if (www.error == null)
        {
            error.SetActive(false);
            XmlDocument xml = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while parsing.
            xml.XmlResolver = null;

                        xml.LoadXml(www.text);
            int num_cat = 0;



            // The catalogue is rebuilt from scratch on every load.
            SongState.cats = new SongState.CategoryInfo[0];
            

            foreach (XmlElement element in xml.GetElementsByTagName("cat"))
            {

                
                
                // cat elements without a name attribute are skipped and take no slot, so num_cat
                // counts only the categories kept.
                if (element.Attributes["name"]==null)
                {
                   continue;
                }
                
                // The arrays grow by one entry per category or song read.
                System.Array.Resize(ref SongState.cats, num_cat + 1);
                SongState.cats[num_cat].name = element.GetAttribute("name");
                string url = "http://songs.example/pianosongs/cat_ico/" + element.GetAttribute("ico");
                SongState.cats[num_cat].ico = url;
                    

                int num_song = 0;
                SongState.cats[num_cat].songs = new SongState.SongInfo[0];

                // The foreach casts every child node to XmlElement, so the children of a cat must
                // be elements; each one becomes a song.
                foreach (XmlElement data in element.ChildNodes)
                {
                 

                    System.Array.Resize(ref SongState.cats[num_cat].songs, num_song + 1);

                    SongState.cats[num_cat].songs[num_song].name = data.GetAttribute("name");
                    SongState.cats[num_cat].songs[num_song].author = data.GetAttribute("author");
                    SongState.cats[num_cat].songs[num_song].file = "http://songs.example/pianosongs/files/" + data.GetAttribute("file")+".bin";
                    url = "http://songs.example/pianosongs/song_ico/" + data.GetAttribute("ico");
                    SongState.cats[num_cat].songs[num_song].ico = url;
                    // Tempo defaults to 120 when the Tempo attribute is missing or empty, and
                    // int.Parse throws on a non-numeric value.
                    SongState.cats[num_cat].songs[num_song].tempo = 120;
                    if(data.GetAttribute("Tempo")!=string.Empty)
                        SongState.cats[num_cat].songs[num_song].tempo = int.Parse(data.GetAttribute("Tempo"));

                    num_song++;
                }

                num_cat++;

            }
            ready = true;
        }

        if (www.error != null)
        {
            // The error object stays visible, and ready is never set, so no tiles are built.
            error.SetActive(true);
        }
    }

    IEnumerator LoadSprite(string url, GameObject g)
    {

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            
            // The sprite covers the whole texture with its pivot in the centre.
            Sprite sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
            sp.name = www.texture.name;
            // The target may have been destroyed while the download ran, for example by opening a
            // category.
            if (g != null)
            {
                g.GetComponent<SpriteRenderer>().sprite = sp;
            }
        }
    }

    /// <summary>
    /// Orders events by ascending t.
    /// </summary>
    private int comparet(midis p1, midis p2)
    {
        return p1.t - p2.t;
    }
        
    /// <summary>
    /// The file holds one 4-byte int, then records of four 4-byte ints: position, note, volume in
    /// percent and channel, read with BitConverter in platform byte order. The bytes are written to
    /// a cache file and then read back from it.
    /// </summary>
    IEnumerator LoadBin(string path)
    {
        int i = 0;
        int max = i;

        WWW www = new WWW(path);
        yield return www;
        if (www.error == null)
        {
            FileStream fs = new FileStream(Application.temporaryCachePath + "temp.bin", FileMode.Create);
            if (fs != null)
            {
                fs.Write(www.bytes, 0, www.bytes.Length);
                fs.Close();
                fs = new FileStream(Application.temporaryCachePath + "temp.bin", FileMode.Open);
          
            if (fs != null)
            {
                    
                    midi = new midis[0];
                    i = 0;
                    bool end = true;
                    
                        byte[] b = new byte[4];
                        fs.Read(b, 0, 4);
                        int tem = System.BitConverter.ToInt32(b, 0);
                        tempo = tem;

                        while (end)
                    {

                        b = new byte[4];
                       
                       
                        // The loop ends when no bytes remain for another record.
                        if (fs.Read(b, 0, 4) <= 0)
                        {
                            break;
                        }

                        System.Array.Resize(ref midi, midi.Length + 1);

                        int pos = System.BitConverter.ToInt32(b, 0);

                        fs.Read(b, 0, 4);
                        int note = System.BitConverter.ToInt32(b, 0);

                                fs.Read(b, 0, 4);
                        int vol = System.BitConverter.ToInt32(b, 0);

                                fs.Read(b, 0, 4);
                        int ch = System.BitConverter.ToInt32(b, 0);

                        midi[i].t = pos;
                                midi[i].n = note;
                                // E.g. a volume of 80 becomes 0.8.
                                midi[i].v = vol/100f;
                                midi[i].ch = ch;

                        if (max < midi[i].t)
                            max = midi[i].t;

                        ++i;
                }
                    count_midi = i;

                    // Sorting lets FixedUpdate walk the events in time order using only the index
                    // c_i.
                    System.Array.Sort<midis>(midi, comparet);
                    fs.Close();
           
                                
            }
        }
             }
        // The playback clock starts here, after download and parsing, so event times count from
        // this moment.
        midi_ready = true;
        count_midi = i;
        old_time = Time.fixedTime;
    }

}
