/*
 * When the player enters, the parent teacher says a line, a TeacherBehaviour found in the scene
 * turns to look, and the task fails two seconds later whether or not the player leaves.
 */
using UnityEngine;
using System.Collections;

public class TeacherPlayerDetector : MonoBehaviour
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}

	void OnTriggerEnter(Collider obj)
	{
		if(obj.CompareTag("Player"))
		{
			SingletonForScripts<ChatManager>.Instance.ShowDialog(transform.parent.gameObject,"Where are you going?", PositionSet.right,4);
			FindObjectOfType<TeacherBehaviour>().LookTowardsPlayer();
			StartCoroutine(LevelFail(2f));
		}
	}

	IEnumerator LevelFail(float wait)
	{
		yield return new WaitForSeconds(wait);
		FindObjectOfType<QuestSystem>().TaskFail();
	}
}
