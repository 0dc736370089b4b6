/*
 * Marks a zone where the player gets caught. With a hall monitor present, entering makes the
 * monitor face and call out to the player and starts a two-second check that fails the task if the
 * player is still inside. Leaving clears that flag and sends the monitor back to walking. With a
 * sweeper present and the player holding a pick-up item, the player's HandPosition is told the
 * janitor is around while inside.
 */
using UnityEngine;
using System.Collections;

public class DetectionTrigger:MonoBehaviour
{
	bool isPlayerInsideDetectionTrigger;

	void Start()
	{
		isPlayerInsideDetectionTrigger=false;
	}

	void Update()
	{

	}

	void OnTriggerEnter(Collider obj)
	{
		if(obj.CompareTag("Player"))
		{
			if(FindObjectOfType<HallMonitorBehaviour>())
			{
				HallMonitorBehaviour HMB=FindObjectOfType<HallMonitorBehaviour>();
				HMB.SetCurrentObject(obj.gameObject);
				HMB.Talk();
				FindObjectOfType<ChatManager>().ShowDialog(HMB.gameObject,"You have to join me", PositionSet.right,4);
				HMB.playerDetected=true;
				HMB.LookRotation(obj.transform);
				isPlayerInsideDetectionTrigger=true;
				// The coroutine reads the flag only after the wait, so leaving and coming back
				// within 2 seconds still counts as inside. Deactivating this object, as
				// BellBehaviour does, stops a pending check.
				StartCoroutine(LevelFail_If_Player_DoesNot_Move(2f));
			}

			if(FindObjectOfType<SweeperBehaviour>() && obj.GetComponent<InteractionManager>().ToPickUp)
			{
				obj.GetComponent<HandPosition>().JanitorisAround=true;
			}
		}
	}

	void OnTriggerExit(Collider obj)
	{
		if(obj.CompareTag("Player"))
		{
			if(FindObjectOfType<HallMonitorBehaviour>())
			{
				HallMonitorBehaviour HMB=FindObjectOfType<HallMonitorBehaviour>();
				FindObjectOfType<HallMonitorBehaviour>().SetCurrentObject(null);
				isPlayerInsideDetectionTrigger=false;
				HMB.playerDetected=false;
				HMB.SetWalk();
			}

			if(FindObjectOfType<SweeperBehaviour>() && obj.GetComponent<InteractionManager>().ToPickUp)
			{
				obj.GetComponent<HandPosition>().JanitorisAround=false;
			}
		}
	}

	IEnumerator LevelFail_If_Player_DoesNot_Move(float wait)
	{
		yield return new WaitForSeconds(wait);

		if(FindObjectOfType<HallMonitorBehaviour>() || FindObjectOfType<SweeperBehaviour>())
		{
			if(isPlayerInsideDetectionTrigger)
			{
				FindObjectOfType<QuestSystem>().TaskFail();
			}
		}
	}
}
