/*
 * Plays the assigned clip at volume 0.4 when UserPrefs has sound enabled, adding an AudioSource on
 * first use if the object has none.
 */
using UnityEngine;

public class playSound : MonoBehaviour {

	public AudioClip clip;

	public void PlaySound()
	{
		if (clip != null && UserPrefs.isSound) {
			sound();
		}
	}

	void sound()
	{
		if (!GetComponent<AudioSource>()) {
			gameObject.AddComponent<AudioSource> ();
			GetComponent<AudioSource>().volume = 0.4f;
			GetComponent<AudioSource> ().PlayOneShot (clip);
		} else {
			GetComponent<AudioSource>().volume = 0.4f;
			GetComponent<AudioSource>().PlayOneShot(clip);
		}
	}
}
