/*
 * Once Kids reaches two, starts the bus a second later and frees the player, then after three more
 * seconds advances the objective and quest.
 */
using UnityEngine;

public class BusStopTask : MonoBehaviour {
	bool done;	
	public int Kids= 0;
	void Start () {
		Kids=0;
	}
	
	
	void Update () {
		// The done flag keeps the scheduled end from being queued again on later frames while Kids
		// stays at two or more.
		if (!done && Kids>=2) {
			done=true;
			Invoke("EndTask",1.0f);
		}
	}
	
	void EndTask () {
		FindObjectOfType<BussMove>().BusMove=true;
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy=false;
		Invoke ("ShowEnd", 3.0f);
	}
	
	void ShowEnd () {
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
		FindObjectOfType<QuestSystem>().TaskComplete();
	}
}
