/*
 * Advances the objective the first time the player enters this trigger, and
 * isPlayerEnteredinTrigger stops later entries from advancing it again.
 */
using UnityEngine;

public class TeacherRoomTrigger : MonoBehaviour
{
	bool isPlayerEnteredinTrigger;

	void Start()
	{
		isPlayerEnteredinTrigger=false;
	}

	void Update()
	{

	}

	void OnTriggerEnter(Collider obj)
	{
		if(obj.CompareTag("Player") && !isPlayerEnteredinTrigger)
		{
			isPlayerEnteredinTrigger=true;

			SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
		}
	}
}
