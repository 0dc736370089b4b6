/*
 * Toggles TvImage. It plays the AudioSource when the image turns on with sound enabled, and stops
 * it otherwise.
 */
using UnityEngine;

public class TvTask : MonoBehaviour {

	public GameObject TvImage;

	public void SwitchOnOrOff()
	{
		// The check below uses activeInHierarchy, so if a parent is inactive the image counts as
		// off and the sound stops.
		TvImage.SetActive (!TvImage.activeInHierarchy);
		if (TvImage.activeInHierarchy) {
			if (UserPrefs.isSound) {
				GetComponent<AudioSource>().Play ();
			}
		} else {
			GetComponent<AudioSource>().Stop ();
		}
	}


}
