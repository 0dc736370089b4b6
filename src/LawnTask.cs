/*
 * Counts cut grass patches. Each Remove lowers CuttingGrass, and at zero or below the task
 * finishes once; two seconds later it frees the player and completes the quest and objective.
 */
using UnityEngine;

public class LawnTask : MonoBehaviour {

//	Lawn Task

	public int CuttingGrass; // no of collider need to cut
	private bool isTaskComplete;

	public void Remove()
	{
		if (!isTaskComplete) {
			// For example, with CuttingGrass at 3 the third Remove schedules OnEnd, and later
			// calls are ignored.
			CuttingGrass -= 1;
			if (CuttingGrass <= 0) {
				isTaskComplete = true;
				Invoke ("OnEnd", 2f);
			}
		}
	}

	void OnEnd()
	{
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy  = false;
		GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetTrigger ("normal");
		FindObjectOfType<QuestSystem> ().TaskComplete ();
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
	}
}
