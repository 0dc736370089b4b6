/*
 * The first MedicalBoxFetched call grants 5 XP and fires "stand" on the parent Animator. Two
 * seconds later it frees the player, runs InteractionManager.DestroyOnNewTask and completes the
 * quest task; repeat calls do nothing.
 */
using UnityEngine;

public class FetchMedicalBox : MonoBehaviour {

	bool hasFetchedMecialBox;
	// Use this for initialization
	void Start () {

		hasFetchedMecialBox = false;
	
	}

	public void MedicalBoxFetched()
	{
		if(!hasFetchedMecialBox)
		{
		FindObjectOfType<XpSystem>().UpdateXpBar(5);
		GetComponentInParent<Animator>().SetTrigger("stand");
		
		hasFetchedMecialBox = true;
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
