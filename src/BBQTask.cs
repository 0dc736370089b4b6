/*
 * Runs the one-off grilling step: with meat placed it locks the player into a cooking pose for
 * three seconds, then advances the objective and quest and frees the player; without meat it shows
 * a timed hint.
 */
using UnityEngine;

public class BBQTask : MonoBehaviour {
	public bool HaveMeat;
	public bool dobbq;
	public Transform finalposition;
	public GameObject smoke;
	public Collider tc;
	bool show;
	
	
	/// <summary>
	/// Cooking runs only once: dobbq is set here and not cleared in this class. The show flag keeps
	/// the hint from being re-sent while it is visible; HideShow clears it after 3 seconds.
	/// </summary>
	public void BBQ () {
		if (!dobbq && HaveMeat) {
			
			
			
			
			if (UserPrefs.isSound) {
				GetComponent<AudioSource>().Play();
			}
			smoke.SetActive(true);
			// The player is marked busy before being snapped to finalposition, so PlayerController
			// stops reading input and does not move them off the grill mid-animation.
			GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy=true;
			GameObject.FindWithTag("Player").transform.position=finalposition.position;
			GameObject.FindWithTag("Player").transform.localEulerAngles=finalposition.localEulerAngles;
			GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("cooking");
			dobbq=true;
			Invoke("EndTask", 3.0f);
		} else if (!show) {
			SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "place meat on bbq grill", 5);
			show=true;
			Invoke("HideShow", 3f);
		}
	}
	
	public void ShowUseButton(){
		SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, true);
	}
	
	void HideShow () {
		show=false;
		SingletonForScripts<TutorialManager>.Instance.DialogBox(false, "place meat on bbq grill", 5);
	}
	
	/// <summary>
	/// Runs 3 seconds after BBQ and releases the isBusy lock set there.
	/// </summary>
	void EndTask () {		
		
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
		FindObjectOfType<QuestSystem>().TaskComplete();
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy=false;
		
	}
}
