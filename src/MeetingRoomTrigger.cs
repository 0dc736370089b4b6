/*
 * Runs a stay-in-zone timer at the meeting room using the timer image and text borrowed from
 * TimmerSystem. Once the bell has rung, entering starts a 10-second count, and leaving early
 * resets it. Reaching the end marks the quiz as listened, advances the objective and disables the
 * collider so the timer cannot run again. The teachers inside are hidden 6 seconds after start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MeetingRoomTrigger : MonoBehaviour
{
	public GameObject Teachers_Parent;
	public GameObject TimmerImage;
	public Text TimmerText;

	float TaskTime;
	float currentTime;
	bool isTimmerStart;
	bool startTimmer;
	public bool isQuizListened;
	public GameObject glow;

	void Start()
	{
		glow.SetActive(false);
		isQuizListened=false;

		TimmerImage=FindObjectOfType<TimmerSystem>().TimmerImage;
		TimmerText=FindObjectOfType<TimmerSystem>().TimmerText;
		Invoke("DisableTeachers_In_MeetingRoom",6f);
	}

	void DisableTeachers_In_MeetingRoom()
	{
		Teachers_Parent.SetActive(false);
	}

	void Update()
	{
		// currentTime counts up from 0 and the text shows whole seconds, so 3.7 s shows '3'.
		if(startTimmer && currentTime<=TaskTime)
		{
			currentTime+=Time.deltaTime;
			TimmerText.text=((int)currentTime).ToString();

			if(currentTime>=TaskTime)
			{
				TimmerText.text="0";
				// TimmerEnd checks isTimmerStart, so it has to run before the flags below are
				// cleared.
				TimmerEnd();
				isTimmerStart=false;
				startTimmer=false;
				TimmerImage.SetActive(false);
			}
		}
	}

	void OnTriggerEnter(Collider obj)
	{
		if(obj.CompareTag("Player") && FindObjectOfType<BellBehaviour>().isBellRinged && !isQuizListened)
		{
			TimmerText.text="0";
			SetTimmer(10f);
		}
	}

	void OnTriggerExit(Collider obj)
	{
		if(obj.CompareTag("Player") && !isQuizListened)
		{
			startTimmer=false;
			TimmerText.text="0";
			currentTime=0f;
			TimmerImage.SetActive(false);
		}
	}

	public void SetTimmer(float Time)
	{
		// While a count is running, further calls do nothing; it restarts from 0 only after an
		// exit or OffTimmer.
		if(!startTimmer)
		{
			currentTime=0f;
			startTimmer=true;
			TaskTime=Time;
			isTimmerStart=true;
			TimmerImage.SetActive(true);
			TimmerText.text=Time.ToString();
		}
	}

	public void OffTimmer()
	{
		TimmerText.text="0";
		isTimmerStart=false;
		startTimmer=false;
		TimmerImage.SetActive(false);
	}

	void TimmerEnd()
	{
		// isTimmerStart limits the completion steps to a single run, and OffTimmer clears it so a
		// stopped timer never completes.
		if(isTimmerStart)
		{
			isTimmerStart=false;
			FindObjectOfType<TalkingBehaviour>().HelpIndex=2;
			SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
			glow.SetActive(false);
			SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"Go to classroom No.2 and tell quiz to your friends to gain popularity",5f);
			GetComponent<BoxCollider>().enabled=false;

			isQuizListened=true;
		}
	}
}
