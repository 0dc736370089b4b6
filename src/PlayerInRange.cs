/*
 * Fails the quest when the player enters this trigger while the teacher is flagged in range. This
 * object then stops walking, faces the player and plays teaching, and the player plays failure.
 */
using UnityEngine;

public class PlayerInRange : MonoBehaviour
{
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.CompareTag("Player") && FindObjectOfType<TeacherInRange>().teacherInRange)
		{
			FindObjectOfType<QuestSystem>().TaskFail();
			gameObject.GetComponent<NPCFollow>().startWalking = false;
			gameObject.GetComponent<Animator>().SetTrigger("teaching");
			gameObject.transform.LookAt(SingletonForScripts<References>.Instance.player.transform);
			SingletonForScripts<References>.Instance.player.GetComponent<Animator>().SetTrigger("failure");
		}
	}
}
