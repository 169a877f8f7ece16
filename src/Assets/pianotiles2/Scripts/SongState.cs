/*
 * Static state shared across scenes: the chosen song's url, name, author and tempo, play mode
 * flags, the song catalogue, and a spawn object whose spawn component does the loading and
 * resetting. loadsong stores the metadata before asking that component to load the url, and does
 * nothing while spawn is unset.
 */
using UnityEngine;

public static class SongState  {

public static int count_played;

public static bool demo = true;

public static bool demo2 = true;

public static int mode = 2;
    public static int MeasureIndex;
    public static bool play;
    public static int tempo;
    public static string instrument = "piano";

    public static GameObject spawn;

    public static  string url;

    public static string author = "select song";

    public static string name = "Tap here";
    
    public static bool random_song;

    public static bool first_adv;

    public static void reset()
{
    // spawn must be assigned before this is called, because unlike the other two methods there is
    // no null check here.
    spawn.GetComponent<spawn>().reset();
}

    public static void reloadinstrument()
    {
        if(spawn!=null)
        spawn.GetComponent<spawn>().reloadinstrument();

        
    }

    public struct CategoryInfo
    {
        public string name;
        
        public string ico;

        public SongInfo[] songs;
    }

    public struct SongInfo
    {
        public string name;

        public string author;

        public string file;

        public string ico;

        public int tempo;
    }

    /// <summary>
    /// Filled by select_melody.LoadBack from the downloaded XML and null until that succeeds.
    /// </summary>
    public static CategoryInfo[] cats;

    public static void loadsong(string url,string name, string author, int tempo)
    {
        if (spawn != null)
        {
            SongState.name = name;
            SongState.author = author;
            SongState.tempo = tempo;
            spawn.GetComponent<spawn>().LoadSong(url);
        }

    }
        

}
