/*
 * Runs the neighbour handover in the tutorial. Entering the trigger greets the player. A held item
 * tagged "wrongItem" gets a refusal and stops there. A held item named with "Toolbox" moves from
 * the player's hand to ToolPlacement, the NPC's pick-in-hand starts and the player is locked.
 * Three seconds later EndTask hides the thanks, completes the quest and frees the player. Leaving
 * the trigger hides only the greeting.
 */
using UnityEngine;

public class NeighbourTask : MonoBehaviour {

	//	Tutorial Neighbour Triggered
	// tutorial completed when the neighbour gets the toolbox

	public bool gotTool;
	public Transform ToolPlacement;
	private GameObject tool;

	void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.CompareTag ("Player")) {
			SingletonForScripts<TutorialManager> .Instance.DialogBox (true, "Can you give me your tools", 5f);
		}

		// This check runs before the toolbox check and returns, so a wrong item never reaches the
		// handover.
		if (c.gameObject.CompareTag ("Player") && c.gameObject.GetComponent<InteractionManager>() && (c.gameObject.GetComponent<InteractionManager>().ToPickUp != null) && c.gameObject.GetComponent<InteractionManager>().ToPickUp.CompareTag("wrongItem")) {
			SingletonForScripts<TutorialManager>.Instance.DialogBox (true, "No ! that's not what i want!", 5f);
			return;
		}


		// gotTool lets the handover happen only once.
		if (c.gameObject.CompareTag ("Player") && !gotTool && (c.gameObject.GetComponent<InteractionManager>().ToPickUp != null) &&  c.gameObject.GetComponent<InteractionManager>().ToPickUp.name.Contains("Toolbox")) {
			GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = true;
			SingletonForScripts<TutorialManager> .Instance.DialogBox (true, "Thanks", 5f);
			gotTool = true;
			GetComponent<NpcWalk>().PickInHand();
			tool = c.gameObject.GetComponent<InteractionManager>().ToPickUp;
			// Clearing ToPickUp drops the player's reference, so the toolbox now sits only under
			// ToolPlacement.
			c.gameObject.GetComponent<InteractionManager>().ToPickUp = null;
			tool.transform.SetParent (ToolPlacement);
			tool.transform.localPosition = Vector3.zero;
			tool.transform.localEulerAngles = Vector3.zero;
			GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetTrigger ("normal");
			GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetFloat ("motion", 0f);
			Invoke ("EndTask", 3f);
		}
	}

	void OnTriggerExit(Collider c)
	{
		if (c.gameObject.CompareTag ("Player")) {
			SingletonForScripts<TutorialManager> .Instance.DialogBox (false, "Can you give me your tools", 5f);
		}
	}

	void EndTask()
	{
		SingletonForScripts<TutorialManager> .Instance.DialogBox (false, "Thanks", 5f);
		FindObjectOfType<QuestSystem> ().TaskComplete ();
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = false;
	}
}
