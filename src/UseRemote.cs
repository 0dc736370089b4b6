/*
 * Starts with the projector, erasers and their placement trigger hidden. The first TurnOnProjector
 * call hides an optional "glow" child, grants 5 XP, hides the tutorial HUD, shows a dialog with
 * duration 5 and turns the projector on. FetchErasers then waits five seconds, matching that
 * dialog. It then restores the HUD, advances the objective, sets HelpIndex to 1, shows the erasers
 * and starts a 150-second timer.
 */
using UnityEngine;
using System.Collections;

public class UseRemote : MonoBehaviour {

	public GameObject projector;

	public GameObject ErasersPlacementTrigger;
	public GameObject Erasers;


	public bool isProjectorTurnedOn;
	// Use this for initialization
	void Start () {

		isProjectorTurnedOn = false;
		projector.SetActive(false);
		Erasers.SetActive(false);
		ErasersPlacementTrigger.SetActive(false);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void TurnOnProjector()
	{
		if(!isProjectorTurnedOn)
		{
			isProjectorTurnedOn = true;
			if(transform.FindChild("glow"))
			transform.FindChild("glow").gameObject.SetActive(false);
			FindObjectOfType<XpSystem>().UpdateXpBar(5);

			SingletonForScripts<TutorialManager>.Instance.HideHud();
			SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Teacher has punished you to clean old erasers for this mistake. You should replace old erasers with new ones to avoid embarassment" ,5);
			projector.SetActive(true);

			StartCoroutine(FetchErasers());
		}
	}

	IEnumerator FetchErasers()
	{
		yield return new WaitForSeconds(5f);
		SingletonForScripts<TutorialManager>.Instance.ShowHud();
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
		FindObjectOfType<TalkingBehaviour>().HelpIndex = 1;
		Erasers.SetActive(true);
		FindObjectOfType<TimmerSystem>().SetTimmer(150);
	}
}
