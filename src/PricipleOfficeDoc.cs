/*
 * Grants 5 XP the first time the document is taken, and two seconds later frees the player and
 * completes the quest task. ShowWelcomeDialougue shows a fixed greeting from Principle through
 * ChatManager, placed left with a duration argument of 4.
 */
using UnityEngine;

public class PricipleOfficeDoc : MonoBehaviour {

	public GameObject Principle;
	private bool gotDoc;

	// Use this for initialization
	void Start () {

		gotDoc = false;
	
	}

	public void GotDocFromPricipleOffice()
	{
		if(!gotDoc)
		{
			gotDoc = true;

			FindObjectOfType<XpSystem>().UpdateXpBar(5);

			Invoke("OnEnd",2);
		}

	}

	void OnEnd()
	{

		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = false;
		GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("normal");
		FindObjectOfType<QuestSystem>().TaskComplete();
	}

	public void ShowWelcomeDialougue()
	{
	SingletonForScripts<ChatManager>.Instance.ShowDialog (Principle,"Welcome to school!",PositionSet.left,4);
	}
}
