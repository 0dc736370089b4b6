/*
 * Runs the washing-machine step. DropTask sets hasCloths when clothes are dropped; before that,
 * Wash shows a prompt at most once per three seconds. With clothes in, the first Wash plays the
 * sound and animation. Three seconds later it advances the objective and quest.
 */
using UnityEngine;

public class WashTask : MonoBehaviour {

	//	Person Holding the Dress

	public bool hasCloths;
	public bool Washing;
	private bool show;

	public void Wash()
	{
		if (!hasCloths && !show) {
			SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "place Cloths in side Machine", 5f);
			// show blocks a repeat prompt until HideShow clears it.
			show = true;
			Invoke ("HideShow", 3f);
		}

		if (!Washing && hasCloths) {
			if (UserPrefs.isSound) {
				GetComponent<AudioSource>().Play ();
			}
			GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetTrigger ("cooking");
			Washing = true;
			Invoke ("EndTask", 3f);
		}
	}

	void HideShow()
	{
		show = false;
		SingletonForScripts<TutorialManager>.Instance.DialogBox(false, "place meat on bbq grill", 5f);
	}

	void EndTask()
	{
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
		FindObjectOfType<QuestSystem> ().TaskComplete ();
	}

}
