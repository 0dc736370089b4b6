/*
 * Runs the piano tutorial step. PlayPiano, once until ended, locks the player at targetPosition,
 * starts the piano animation, shows the chair and opens the piano UI held by MenuItemInteraction.
 * EndPianoPlay closes that UI, stops the animation and the AudioSource, advances the objective and
 * completes the quest. It then hides the chair 1.5 s later.
 */
using UnityEngine;

// Person will sit on the chair
// Person will Play Piano
// Person will get Up from Chair  
// Show Chair
// Next Task Start   

public class PianoTask : MonoBehaviour {

	public Transform targetPosition;
	public GameObject Chair;
	private bool isPlayingPiano;
	private AudioSource audioSource;

	void Start()
	{
		// The AudioSource is fetched once here so that EndPianoPlay can stop it.
		audioSource = gameObject.GetComponent<AudioSource> ();
	}

	public void PlayPiano()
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
	}

	public void EndPianoPlay()
	{
		FindObjectOfType<MenuItemInteraction>().PianoUi.SetActive(false);
		GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetTrigger ("stoppiano");
		// Unlike PlayPiano.EndPianoPlay, this version reports tutorial progress.
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
		isPlayingPiano = false;
		Invoke ("hideseat", 1.5f);
		audioSource.Stop ();
		FindObjectOfType<QuestSystem> ().TaskComplete ();
	}

	void hideseat()
	{
		Chair.SetActive (false);
	}

}
