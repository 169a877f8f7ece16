/*
 * Cycles SongState.instrument through piano, rhodes and strings when this object is clicked. It
 * shows inst1, inst2 or inst3 to match, and calls SongState.reloadinstrument() after each change
 * and once at start.
 */
using UnityEngine;

public class instrumetn_switcher : MonoBehaviour {
	public Sprite inst1;
	public Sprite inst2;
	public Sprite inst3;
	/// <summary>
	/// Tracks SongState.instrument: 1 piano, 2 rhodes, 3 strings. An unknown name at start leaves
	/// it at 1, so the first click picks rhodes.
	/// </summary>
	private int mode = 1;
	
	// Use this for initialization
	void Start (){
		if(SongState.instrument == "piano")			
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = inst1;
			mode = 1;
		}
		if(SongState.instrument == "rhodes")			
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = inst2;
			mode = 2;
		}
		if(SongState.instrument == "strings")
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = inst3;
			mode = 3;
		}
		SongState.reloadinstrument();
	}

	// Update is called once per frame
	void  Update ()
	{
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The ray runs along +z from the click's world point, and only a hit on this object's
            // own collider counts.
            RaycastHit2D hit = Physics2D.Raycast(mousepos, Vector3.forward);

            if (hit.collider != null && hit.collider.gameObject == this.gameObject)
            {                               
				mode++;
				if(mode > 3) mode = 1;
				if(mode == 1) SongState.instrument = "piano";
				if(mode == 2) SongState.instrument = "rhodes";
				if(mode == 3) SongState.instrument = "strings";
				if(SongState.instrument == "piano") gameObject.GetComponent<SpriteRenderer>().sprite = inst1;
				if(SongState.instrument == "rhodes") gameObject.GetComponent<SpriteRenderer>().sprite = inst2;
				if(SongState.instrument == "strings") gameObject.GetComponent<SpriteRenderer>().sprite = inst3;
				SongState.reloadinstrument();
            }
        }
	}
}
