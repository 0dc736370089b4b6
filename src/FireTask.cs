/*
 * Drives the fire tutorial. Start props slidingDoor open. RemoveFire runs once: it snaps the
 * player to finalposition, turns on the first child of the held item and locks the player. Six
 * seconds later Unfire advances the objective and puts the fire out. Three seconds after that,
 * EndTask frees the player and completes the quest, so the player stays busy for nine seconds.
 */
using UnityEngine;

public class FireTask : MonoBehaviour {

	public Transform finalposition;
	public GameObject slidingDoor;
	public GameObject fire;
	private bool isFireRemoved;

	void Start()
	{
		slidingDoor.GetComponent<OpenBehaviour> ().open = true; 
	}

	public void RemoveFire()
	{
		if (!isFireRemoved) {
			GameObject.FindWithTag("Player").transform.position = finalposition.position;
			GameObject.FindWithTag("Player").transform.localEulerAngles = finalposition.localEulerAngles;
			// Requires the player to be holding an item when called.
			GameObject.FindWithTag("Player").GetComponent<InteractionManager> ().ToPickUp.transform.GetChild(0).gameObject.SetActive (true);
			GameObject.FindWithTag("Player").GetComponent<Animator> ().SetTrigger ("fire");
			GameObject.FindWithTag("Player").GetComponent<Animator> ().SetFloat ("motion", 0f);
			GameObject.FindWithTag("Player").GetComponent<PlayerController> ().isBusy = true;
			isFireRemoved = true;
			Invoke ("Unfire", 6f);
		}
	}

	void Unfire()
	{
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
		fire.SetActive (false);
		GameObject.FindWithTag("Player").GetComponent<InteractionManager> ().ToPickUp.transform.GetChild(0).gameObject.SetActive (false);
		Invoke ("EndTask", 3f);
	}

	void EndTask() {
		GameObject.FindWithTag("Player").GetComponent<PlayerController> ().isBusy = false;
		FindObjectOfType<QuestSystem> ().TaskComplete ();
	}
}
