/*
 * Two seconds after the first PasteNoteinCurshLocker call, the quest task completes and the
 * objective advances. The player's busy flag and animator are left untouched.
 */
using UnityEngine;

public class PasteNoteInCrushLocker : MonoBehaviour {

	bool isNotePasted;
	// Use this for initialization
	void Start () {

		isNotePasted = false;
	
	}
	
	public void PasteNoteinCurshLocker()
	{
		if(!isNotePasted)
		{
		isNotePasted = true;
		Invoke("OnEnd",2);
		}
	}

	void OnEnd()
	{
		print("here");
		FindObjectOfType<QuestSystem>().TaskComplete();
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
	}
}
