/*
 * Runs the car-wash tutorial step. CleanCar checks that the player holds an item whose name
 * contains "Sponge", locks the player at finalposition, plays the wash animation and schedules
 * CompleteTask six seconds later. CompleteTask turns the sponge's first child off again, frees the
 * player, swaps the car's material, and reports progress to ObjectiveManager and QuestSystem. With
 * empty hands a prompt shows instead, and Hide clears it after three seconds.
 */
using UnityEngine;

public class CleanCarTask : MonoBehaviour {

	//	Tutorial Pivot (CarWash Level)

	public GameObject Car;
	public Material CleanMaterial;
	/// <summary>
	/// Set on the first successful wash and never cleared, so later calls do nothing.
	/// </summary>
	public bool isCleanNow;
	public bool isSpongeInHand;

	public Transform finalposition;

	public void CleanCar()
	{
		// Empty hands show the prompt and return. A held item not named with "Sponge" passes this
		// check but does nothing below.
		if(GameObject.FindWithTag("Player").GetComponent<InteractionManager>().ToPickUp == null)
		{
			SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "Use Sponge to clean", 5f);
			Invoke("Hide",3f);
			return;
		}
		

		if (!isCleanNow && GameObject.FindWithTag("Player").GetComponent<InteractionManager>().ToPickUp.name.Contains("Sponge")) {
			isCleanNow = true;
			GameObject.FindWithTag("Player").GetComponent<Animator> ().SetTrigger ("carwash");
			GameObject.FindWithTag("Player").GetComponent<InteractionManager> ().ToPickUp.transform.GetChild(0).gameObject.SetActive (true);
			GameObject.FindWithTag("Player").GetComponent<PlayerController> ().isBusy = true;
			GameObject.FindWithTag("Player").transform.position = finalposition.position;
			GameObject.FindWithTag("Player").transform.localEulerAngles = finalposition.localEulerAngles;
			Invoke("CompleteTask", 6f);
		}
	}

	void Hide()
	{
		SingletonForScripts<TutorialManager>.Instance.DialogBox(false, "Use Sponge to clean", 5f);
	}

	public void CompleteTask()
	{
		// Reads the held item again, so the sponge must still be in hand six seconds after
		// CleanCar.
		GameObject.FindWithTag("Player").GetComponent<InteractionManager> ().ToPickUp.transform.GetChild(0).gameObject.SetActive (false);
		SingletonForScripts<ObjectiveManager> .Instance.NextObjective ();
		GameObject.FindWithTag("Player").GetComponent<PlayerController> ().isBusy = false;
		Car.GetComponent<MeshRenderer>().material = CleanMaterial;
		FindObjectOfType<QuestSystem>().TaskComplete();
	}
}
