/*
 * Gives XP and points the player to the vending machine the first time they enter this trigger,
 * but only while the vending machine passcode is not yet entered.
 */
using UnityEngine;

public class ClassOutsideTrigger : MonoBehaviour
{
	bool isObjectiveUpdated;

	void Start()
	{
		isObjectiveUpdated=false;
	}

	void OnTriggerEnter(Collider obj)
	{
		// A VendingMachine must exist in the scene.
		if(obj.CompareTag("Player") && !FindObjectOfType<VendingMachine>().isPascodeEntered && !isObjectiveUpdated)
		{
			FindObjectOfType<XpSystem>().UpdateXpBar(5);
			isObjectiveUpdated=true;
			SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Go to Vending Machine and fullfill your hunger",6f);
			SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
		}
	}
}
