/*
 * Lets the player use a piano outside the tutorial flow. Play_Piano locks the player at
 * targetPosition, plays the piano animation, shows Chair and opens the piano UI. EndPianoPlay
 * undoes the UI, animation and chair at once, without reporting any objective or quest.
 */
using UnityEngine;

public class PlayPiano : MonoBehaviour {

	public Transform targetPosition;
	public GameObject Chair;
	private bool isPlayingPiano;
	private AudioSource audioSource;

	void Start()
	{
		audioSource = gameObject.GetComponent<AudioSource> ();
	}

	public void Play_Piano()
	{
		if (!isPlayingPiano) {
			GameObject.FindWithTag ("Player").GetComponent<PlayerController> ().isBusy = true;
			GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetTrigger ("piano");
			GameObject.FindWithTag ("Player").transform.position = targetPosition.position;
			GameObject.FindWithTag ("Player").transform.localEulerAngles = targetPosition.localEulerAngles;
			Chair.SetActive (true);
			isPlayingPiano = true;
			PlayMusic ();
		}
	}

	public void PlayMusic()
	{
		FindObjectOfType<MenuItemInteraction>().PianoUi.SetActive(true);
		Debug.Log ("Active Piano UI");
	}

	public void EndPianoPlay()
	{
		FindObjectOfType<MenuItemInteraction>().PianoUi.SetActive(false);
		GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetTrigger ("stoppiano");
		// Clearing the flag lets Play_Piano run again.
		isPlayingPiano = false;
		Chair.SetActive (false);
		Debug.Log ("DeeActive Piano UI");
	}

}
