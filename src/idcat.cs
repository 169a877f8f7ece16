using UnityEngine;

/// <summary>
/// Only holds data; Start and Update do nothing.
/// </summary>
public class idcat : MonoBehaviour {
    public int id = 0;
    public string url;
    public string author;
    public string name;
    public int tempo = 0;

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
