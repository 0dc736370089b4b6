/*
 * Marks the erasers fetched on the first call and grants 5 XP. Two seconds later it frees the
 * player, completes the quest task and advances the objective.
 */
using UnityEngine;

public class GetErasers : MonoBehaviour {

	public bool isErasersFetched;
	// Use this for initialization
	void Start () {

		isErasersFetched = false;
	}
	
	public void OnErasersFetched()
	{
		if(!isErasersFetched)
		{		
		isErasersFetched = true;

		// Invoke only schedules OnEnd, so the XP award below still happens during this call, well
		// before OnEnd.
		Invoke("OnEnd",2);

		FindObjectOfType<XpSystem>().UpdateXpBar(5);

		}
	}


	void OnEnd()
	{
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = false;
		GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("normal");
		print("here");
		FindObjectOfType<QuestSystem>().TaskComplete();
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
	}

	
}
