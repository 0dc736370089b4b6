/*
 * The first report of finished dance moves hides the dance object and grants 5 XP. Two seconds
 * later OnEnd hides the dance canvas, frees the player, calls InteractionManager.DestroyOnNewTask
 * and completes the quest task; later reports do nothing.
 */
using UnityEngine;

public class DancerRoomTrigger : MonoBehaviour {

	public GameObject DanceObj;
	public GameObject DanceCanvas;
	bool hasCompletedDanceMoves;

	// Use this for initialization
	void Start () {

		hasCompletedDanceMoves = false;
	
	}
	
	
	public void Dance_Moves_Finished()
	{
		if(!hasCompletedDanceMoves)
		{
		DanceObj.SetActive(false);
		hasCompletedDanceMoves = true;
		FindObjectOfType<XpSystem>().UpdateXpBar(5);
		Invoke("OnEnd",2);
		}
	}

	void OnEnd()
	{
		HideHud();
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = false;
		GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("normal");
		FindObjectOfType<InteractionManager>().DestroyOnNewTask();

		FindObjectOfType<QuestSystem>().TaskComplete();
	}

	public void HideHud()
	{
		DanceCanvas.SetActive(false);
	}
}
