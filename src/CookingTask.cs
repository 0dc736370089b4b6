/*
 * Handles the stove in the cooking tutorial. PanPlaced, called when a pan is dropped at this
 * stove, swaps the drop collider for the cook collider. UseCookingStove then runs once: it plays
 * the sound, shows fire at 1 s and smoke at 2 s, and holds the player at finalposition. At 5 s,
 * CompleteTask advances the objective and quest.
 */
using UnityEngine;

public class CookingTask : MonoBehaviour {

	//	Tutorial Task for Meat Cooking
	//	Put Pan on the stove to cook
	//	Enable cook trigger once the pan is placed

	public Collider Drop; 
	public Collider Cook;
	public bool placePan;
	public bool UseStove;
	public GameObject fire;

	public Transform finalposition;

//	Cooking Effects
	public GameObject Smoke;

	public void UseCookingStove()
	{
		// Without a placed pan nothing happens, and UseStove blocks a second run.
		if(placePan && !UseStove)
		{
			if(UserPrefs.isSound)
			{
				GetComponent<AudioSource> ().Play();
			}
			Invoke ("startFire", 1f);
			Invoke ("startSmoke", 2f);
			GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = true;
			GameObject.FindWithTag("Player").transform.position = finalposition.position;
			GameObject.FindWithTag("Player").transform.localEulerAngles = finalposition.localEulerAngles;
			UseStove = true;
			GameObject.FindWithTag("Player").GetComponent<Animator> ().SetTrigger ("cooking");
			Invoke ("CompleteTask", 5f);
		}
	}

	public void PanPlaced()
	{
		placePan = true;
		// Swapping the colliders moves the interaction from dropping the pan to cooking.
		Cook.enabled = true;
		Drop.enabled = false;
	}

	void startFire()
	{
		fire.SetActive (true);
	}

	void startSmoke()
	{
		Smoke.SetActive (true);
	}

	void CompleteTask()
	{
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = false;
		FindObjectOfType<QuestSystem>().TaskComplete();
	}

	void End()
	{
	}
}
