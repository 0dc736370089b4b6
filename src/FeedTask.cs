/*
 * Completes the current quest on the first Feed call; later calls do nothing.
 */
using UnityEngine;

public class FeedTask : MonoBehaviour {

	//	Feed Task

	public bool isFeeded;

	void Start()
	{
		
	}

	public void Feed()
	{
		if (!isFeeded) {
			isFeeded = true;
			FindObjectOfType<QuestSystem> ().TaskComplete ();
		}
	}
}
