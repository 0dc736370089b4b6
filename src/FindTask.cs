using UnityEngine;

public class FindTask : MonoBehaviour {

	//	Find Task attach this with item you have to find from tutorial task

	private bool isFound;

	void Start()
	{
		isFound = false;
	}

	/// <summary>
	/// Only the first pickup completes the quest task.
	/// </summary>
	public void Picked()
	{
		if (!isFound) {
			isFound = true;
			FindObjectOfType<QuestSystem> ().TaskComplete ();
		}
	}
}
