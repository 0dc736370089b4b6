using UnityEngine;

public class DropPlantTask : MonoBehaviour {

//	Tutorial Task for dropping plants
//	Completes once two plants are dropped

	public int PlantDrop;
	private bool taskComplete;

	void Update()
	{
		// The check is polled every frame. The flag stops EndTask being scheduled again on later
		// frames once two drops have happened.
		if(!taskComplete && PlantDrop >= 2)
		{
			Invoke ("EndTask",3f);
			taskComplete = true;
		}
	}

	public void Droped()
	{
		PlantDrop += 1;
	}

	void EndTask()
	{
		SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
		FindObjectOfType<QuestSystem>().TaskComplete();
	}

}
