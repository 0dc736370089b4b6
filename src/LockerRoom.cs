/*
 * The first Open_My_Locker call schedules OnEnd two seconds later, which frees the player, runs
 * InteractionManager.DestroyOnNewTask and completes the quest task. Later calls do nothing, and no
 * XP is given.
 */
using UnityEngine;

public class LockerRoom : MonoBehaviour {

	bool isLockerOpened;
	// Use this for initialization
	void Start () {

		isLockerOpened = false;
	
	}

	public void Open_My_Locker()
	{
		if(!isLockerOpened)
		{
		isLockerOpened = true;
		Invoke("OnEnd",2);
		}
	}

	void OnEnd()
	{
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = false;
		GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("normal");
		FindObjectOfType<InteractionManager>().DestroyOnNewTask();
		FindObjectOfType<QuestSystem>().TaskComplete();
	}
}
