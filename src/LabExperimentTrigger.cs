/*
 * Marks the lab experiment done only once: it grants 5 XP, advances the objective and re-enables
 * the main camera's SmoothFollow three seconds later. OnEnd completes the quest task and is not
 * guarded by the done flag.
 */
using UnityEngine;

public class LabExperimentTrigger : MonoBehaviour {

	public GameObject ExperimentObj;
	public GameObject FakeJars;

	public bool isExperimentDone;

	// Use this for initialization
	void Start () {
		isExperimentDone = false;
	}
	


	public void Experiment_Completed()
	{
		if(!isExperimentDone)
		{
			FindObjectOfType<XpSystem>().UpdateXpBar(5);
			isExperimentDone = true;
			SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
			Invoke("CameraReset",3);
		}
	}
	void CameraReset()
	{
		Camera.main.GetComponent<SmoothFollow>().enabled = true;
	}

	public void OnEnd()
	{
		FindObjectOfType<QuestSystem>().TaskComplete();
	}

}
