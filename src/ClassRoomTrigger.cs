/*
 * Grants 5 XP the first time the Player enters this trigger. After 1.5 seconds it frees the player
 * from the busy state, completes the quest task and advances the objective.
 */
using UnityEngine;


public class ClassRoomTrigger : MonoBehaviour {

	bool reachedClass;
	// Use this for initialization
	void Start () {

		reachedClass = false;
	
	}
	

	void OnTriggerEnter(Collider obj)
	{
		if(obj.CompareTag("Player") && !reachedClass)
		{
			FindObjectOfType<XpSystem>().UpdateXpBar(5);
			reachedClass = true;
			Invoke("OnEnd",1.5f);
		}
	}

	void OnEnd()
	{
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = false;
		GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("normal");
		FindObjectOfType<QuestSystem>().TaskComplete();
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
	}
}
