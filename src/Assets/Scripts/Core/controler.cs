/*
 * Each frame, loads the "piano" scene once caltaza.isShow() returns false.
 */
using UnityEngine;

public class controler : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (!caltaza.isShow())
		{
			Application.LoadLevel("piano");
		}
	}
}
