/*
 * Completes the quiz-sharing task when the player enters after MeetingRoomTrigger has recorded the
 * quiz, or shows a hint when no MeetingRoomTrigger exists.
 */
using UnityEngine;

public class ClassRoomEnter : MonoBehaviour
{
	bool isQuizListened;

	void Start()
	{
		isQuizListened=false;
	}

	void Update()
	{
	}

	void OnTriggerEnter(Collider obj)
	{
		if(obj.CompareTag("Player"))
		{
			if(FindObjectOfType<MeetingRoomTrigger>())
			{
				if(FindObjectOfType<MeetingRoomTrigger>().isQuizListened)
				{
					QuizListened();
				}
			}
			else
			{
				SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Go to meeting room and listen your quiz without get noticed",4f);
			}
		}
	}

	public void QuizListened()
	{
		// The guard keeps the reward and completion to a single run; OnEnd follows 2 seconds
		// later.
		if(!isQuizListened)
		{
			FindObjectOfType<XpSystem>().UpdateXpBar(5);
			isQuizListened=true;
			Invoke("OnEnd",2f);
		}
	}

	void OnEnd()
	{
		// The player is released and set back to the 'normal' animation before QuestSystem is told
		// the task is complete.
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy=false;
		GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("normal");
		FindObjectOfType<QuestSystem>().TaskComplete();
	}
}
