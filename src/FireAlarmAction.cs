/*
 * Fires the alarm once, giving XP and playing a sound. A four-second dialog then runs with the HUD
 * hidden, after which the HUD returns, the teachers are removed, the help index is set and the
 * objective advances.
 */
using UnityEngine;
using System.Collections;

public class FireAlarmAction : MonoBehaviour
{
	public bool isFireAlarmUsed;
	public GameObject Teachers_parent;

	void Start()
	{
		isFireAlarmUsed=false;
	}

	void Update()
	{
	}

	public void UseFireAlarm()
	{
		if(!isFireAlarmUsed)
		{
			FindObjectOfType<XpSystem>().UpdateXpBar(5);
			SingeltonBase<SoundManager>.Instance.playOtherSound(16);
			isFireAlarmUsed=true;
			StartCoroutine(showDialogue());
		}
	}

	IEnumerator showDialogue()
	{
		SingletonForScripts<TutorialManager>.Instance.HideHud();
		SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Excellent ! Teachers have moved out. Go grab the best soda !",4f);
		yield return new WaitForSeconds(4f);
		SingletonForScripts<TutorialManager>.Instance.ShowHud();
		// The teachers stay active until the 4-second wait is over.
		Teachers_parent.SetActive(false);
		FindObjectOfType<TalkingBehaviour>().HelpIndex=1;
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
	}
}
