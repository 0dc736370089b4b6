/*
 * Rings a bell at most once and, if a HallMonitorBehaviour exists, grants 5 XP, plays a sound,
 * hides the glow, shows a tutorial line, advances the objective, sends the hall monitor onto its
 * "principle Office" route and sets a 40-second timer. When the Player enters this object's
 * trigger, the guide arrow is hidden.
 */
using UnityEngine;

public class BellTask : MonoBehaviour {

	bool isBellRinged;
	public GameObject glow;
	public GameObject Arrow;

	// Use this for initialization
	void Start () {

		isBellRinged = false;
	
	}

	public void RingBell()
	{
		
		if(!isBellRinged)
		{
			isBellRinged = true;
			// The flag is already set at this point, so if no hall monitor is found the bell
			// counts as rung and nothing else happens.
			if(FindObjectOfType<HallMonitorBehaviour>())
			{
				FindObjectOfType<XpSystem>().UpdateXpBar(5);
				SingeltonBase<SoundManager>.Instance.playOtherSound(14);
				glow.SetActive(false);
				SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Now Wait for Hall Monitor to come inside and then Run",4);
				SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
				FindObjectOfType<HallMonitorBehaviour>().ChangePathArray("principle Office");
				FindObjectOfType<TimmerSystem>().SetTimmer(40);
			}
		}
	}

	void OnTriggerEnter(Collider obj)
	{
		if(obj.CompareTag("Player"))
		{
			Arrow.SetActive(false);
		}
	}
				
	/// <summary>
	/// Releases the player first (isBusy cleared, animator back to "normal"), then completes the
	/// quest task and moves to the next objective.
	/// </summary>
	void OnEnd()
	{
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = false;
		GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("normal");
		print("here");
		FindObjectOfType<QuestSystem>().TaskComplete();
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
	}
}
