/*
 * Shows and switches SongState.mode with three sprites: the current mode's sprite is fully opaque,
 * the others drawn at alpha 55. Start highlights the sprite for the stored mode. A click on a
 * collider tagged normal_mode, slow_mode or step_mode sets mode 0, 2 or 3, calls SongState.reset()
 * and moves the highlight. Clicks change nothing while SongState.random_song is set.
 */
using UnityEngine;

public class mode_switcher : MonoBehaviour {
	public GameObject normal;
	public GameObject slow;
	public GameObject step;
	// Use this for initialization
	void Start () {
	    // The normal field is replaced by this GameObject, so an inspector value is ignored; slow
	    // and step must be assigned or Start throws.
	    normal = gameObject;
	    normal.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
        slow.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
        step.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
		if(SongState.mode == 0)
		{
            normal.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
			slow.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
			step.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
		}
		// Mode 1 has no sprite here, so with mode 1 all three stay dimmed.
		if(SongState.mode == 0) normal.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
		if(SongState.mode == 2) slow.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
		if(SongState.mode == 3) step.GetComponent<SpriteRenderer>().color = new Color32(255,255,255,255);
	}

	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Any collider hit is checked, not just this object's; its tag alone selects the mode.
            RaycastHit2D hit = Physics2D.Raycast(mousepos, Vector3.forward);

            if (hit.collider != null)
            {
                if(!SongState.random_song){
				if(hit.collider.tag == "normal_mode")
				{
					SongState.mode = 0;
					SongState.reset();
                    // All three are dimmed first and then the chosen one raised to 255, so exactly
                    // one stays highlighted after a click.
                    normal.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
					slow.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
					step.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
					if(SongState.mode == 0) normal.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
				}
				if(hit.collider.tag == "slow_mode")
				{
					SongState.mode = 2;
					SongState.reset();
                    normal.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
					slow.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
					step.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
					if(SongState.mode == 2) slow.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
				}
				if(hit.collider.tag == "step_mode")
				{
					SongState.mode = 3;
					SongState.reset();
                    normal.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
					slow.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
					step.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 55);
					if(SongState.mode == 3) step.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
                }
                    }
            }
        }
	}
}
