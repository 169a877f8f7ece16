/*
 * Fills one song tile with a randomly chosen song from SongState.cats. On a click it loads that
 * song through SongState.loadsong and removes the tile's parent. The tile with id 4 becomes a
 * rate-me prompt instead when the rateme preference is 0 and more than one song has been played;
 * clicking the prompt opens a store page and sets rateme to 1. LoadSprite fetches the song's icon
 * asynchronously and applies it once the download finishes.
 */
using UnityEngine;
using System.Collections;

public class random_song : MonoBehaviour {

	// Use this for initialization
    bool select;
    public int id;
    public string url;
    public string author;
    public string name;
    public int tempo;
    void Start()
    {
        if (id == 4 && PlayerPrefs.GetInt("rateme") == 0 && SongState.count_played > 1)
        {
            // Setting select skips the random pick, so this tile keeps the rateme sprite and has
            // no song data; r marks the tile as the prompt.
            select = true;
            GetComponent<SpriteRenderer>().sprite = rateme;
            r = true;
        }
        
    }
    public Sprite rateme;
    bool r;    
    void Update()
    {
        // Each song has a 1 in 100 chance on each visit (Random.Range with int bounds excludes
        // 100). Full passes over all categories repeat until one song is picked, with earlier
        // songs tried first in each pass.
        while (!select)
        {
           
                foreach (SongState.CategoryInfo cat in SongState.cats)
                {
                    foreach (SongState.SongInfo _song in cat.songs)
                    {
                        if (Random.Range(0, 100) == 0 && !select)
                        {
                            select = true;
                            url = _song.file;
                            author = _song.author;
                            name = _song.name;
                            tempo = _song.tempo;
                            StartCoroutine(LoadSprite(_song.ico, gameObject));
                        }
                    }
                }
            
        }
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D[] hit;
            hit = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            foreach (RaycastHit2D _hit in hit)
            {
                if (_hit.collider != null)
                {
                    if (_hit.collider.gameObject == gameObject)
                    {
                        // For a normal tile (r false), both branches load the song when rateme is
                        // 0 or 1. Destroy takes effect at the end of the frame, so the hit loop
                        // still finishes.
                        if (PlayerPrefs.GetInt("rateme") == 1 && !r)
                        {
                            SongState.loadsong(url, name, author, tempo);
                            SongState.name = name;
                            SongState.author = author;
                            Destroy(transform.parent.gameObject);
                        }
                        if (!r)
                        {
                            if (PlayerPrefs.GetInt("rateme") == 0)
                            {
                                SongState.loadsong(url, name, author, tempo);
                                SongState.name = name;
                                SongState.author = author;
                                Destroy(transform.parent.gameObject);
                            }
                        }
                        if (r)
                        {
                            if (PlayerPrefs.GetInt("rateme") == 0)
                            {
                                Application.OpenURL("market://details?id=com.sylazo.playpiano");
                                PlayerPrefs.SetInt("rateme", 1);
                            }
                        }
                    }
                    // Any collider tagged replay under the pointer resets SongState and removes
                    // this tile's parent, whichever tile was clicked.
                    if (_hit.collider.tag == "replay")
                    {
                        SongState.reset();
                        Destroy(transform.parent.gameObject);
                    }
                }
            }
        }
    }

    IEnumerator LoadSprite(string url, GameObject g)
    {

        WWW www = new WWW(url);
        yield return www;
        // The sprite covers the whole texture with a centred pivot; on a download error the tile
        // keeps its current sprite.
        if (www.error == null)
        {
       
                Sprite sp;
                sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
                sp.name = www.texture.name;

                if (g != null)
                {
                    g.GetComponent<SpriteRenderer>().sprite = sp;
                    
                }
            
        }
    }
}
