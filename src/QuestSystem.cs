/*
 * Runs one level as an ordered list of tasks picked by Constants.selectedLevel. Start reads each
 * task prefab's named child transforms, then ShowMission turns on the current task's prefab, plays
 * a camera preview and places the player. Task scripts report back through TaskComplete or
 * TaskFail. TaskComplete either moves on to the next task after a short pause or ends the level.
 * While a preview runs, the coroutine keeps TimmerSystem.afterPriview false, which pauses the task
 * timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestSystem : MonoBehaviour
{
	public GameObject[] CutScene;
	public GameObject[] allPrefabs;
	public GameObject MissionDiscription;
	public Camera CamShow;
	public Camera MainCamera;
	public Transform player;

	/// <summary>
	/// When false, the first preview leaves the menu bar's alpha unchanged and sets this to true,
	/// so later previews make the bar visible again.
	/// </summary>
	public bool MenuCheck;

	/// <summary>
	/// Both flags latch on, so the completion or failure sequence runs at most once per level.
	/// </summary>
	private bool isMissionCompleted;
	private bool isMissionFail;

	public Mission [] AllLevels; 

	/// <summary>
	/// Index into the current level's LevelTask array. TaskComplete raises it before checking, so
	/// afterwards it points one past the finished task, which is why that task is read at
	/// taskNumber-1.
	/// </summary>
	private int taskNumber;

	void Start()
	{
		SingletonForScripts<AdsManager>.Instance.RequestForAd();
		// Sets timescale to 1 because the WaitForSeconds and Invoke delays below are scaled by it.
		Time.timeScale = 1;
		taskNumber = 0;

		CamShow = GameObject.Find ("Camshow").GetComponent<Camera> ();

		if (GameObject.FindWithTag ("MenuBar"))
		{
			GameObject.FindWithTag ("MenuBar").GetComponent<CanvasGroup> ().alpha = 0;
		}
		// Must run before ShowMission, since the preview and SetPosition read the CamPosition and
		// startPosition values it fills in.
		FillAlldata ();
		ShowMission ();

	}

	void ShowMission()
	{

		// Turns off every object in allPrefabs, then turns back on only the current task's prefab.
		ResetAll ();
		AllLevels [Constants.selectedLevel].LevelTask [taskNumber].TaskPrefab.SetActive (true);

		StartCoroutine (showCam ());
		SetPosition ();
	}

	void SetPosition()
	{
		// Always uses the first task's start point, whatever taskNumber is. It needs FillAlldata
		// to have found a StartPosition child on that prefab.
		player.position =  FindObjectOfType<QuestSystem>().AllLevels[Constants.selectedLevel].LevelTask[0].startPosition.position;
		player.eulerAngles =  FindObjectOfType<QuestSystem>().AllLevels[Constants.selectedLevel].LevelTask[0].startPosition.eulerAngles;
	}

	IEnumerator showCam()
	{
		// Spawns the fade effect and the typewriter text for the task, and clears afterPriview so
		// the timer stops counting during the preview.
		MainCamera.enabled = false;
		Instantiate(Resources.Load("Effects/FadeInOut"));
        GameObject MissionDisc =  (GameObject)Instantiate(MissionDiscription, Vector3.zero,Quaternion.identity); 
        StartCoroutine(MissionDisc.GetComponent<MissionTypeWriterController>().TypeWriter(AllLevels[Constants.selectedLevel].LevelTask[taskNumber].TaskText));
		FindObjectOfType<TimmerSystem> ().afterPriview = false;

		CamShow.enabled = true;
		foreach (Transform camera in AllLevels[Constants.selectedLevel].LevelTask [taskNumber].CamPosition)
		{
			// Lerp with t = 1 returns the target, so the camera jumps to each point and stays 2.5
			// s. With three points, the timer resumes after 7.5 + 2 + 1 = 10.5 s.
			CamShow.transform.position = Vector3.Lerp (CamShow.transform.position,camera.position , 1);
			CamShow.transform.eulerAngles = Vector3.Lerp (CamShow.transform.eulerAngles,camera.eulerAngles , 1);
			yield return new WaitForSeconds(2.5f);
		}
		yield return new WaitForSeconds(2);
		if (GameObject.FindWithTag ("MenuBar") && MenuCheck)
		{
			GameObject.FindWithTag ("MenuBar").GetComponent<CanvasGroup> ().alpha = 1;
		}
		else
		{
			MenuCheck = true;
		}
		CamShow.enabled = false;
		MainCamera.enabled = true;
		yield return new WaitForSeconds(1);


		// Lets TimmerSystem count down again, one second after control returns to the main camera.
		FindObjectOfType<TimmerSystem> ().afterPriview = true;
	}

	void CheckMissionComplete()
	{
		// Ends the level when the count of completed tasks reaches NumberOfTask. For example, with
		// NumberOfTask 3, the third TaskComplete raises taskNumber to 3. NumberOfTask must not
		// exceed LevelTask.Length, because ShowNextTask indexes LevelTask[taskNumber].
		if (AllLevels [Constants.selectedLevel].NumberOfTask == taskNumber && !isMissionCompleted) 
		{
			if (GameObject.FindWithTag ("MenuBar"))
			{
				GameObject.FindWithTag ("MenuBar").GetComponent<CanvasGroup> ().alpha = 0;
			}
			// finalCam is always set by FillAlldata, falling back to CamPosition1, so each task
			// prefab needs a finalCam or CamPosition1 child.
			if (AllLevels [Constants.selectedLevel].LevelTask [taskNumber-1].finalCam != null)
			{
				CamShow.enabled = true;
				CamShow.transform.position = AllLevels [Constants.selectedLevel].LevelTask [taskNumber-1].finalCam.position;
				CamShow.transform.localEulerAngles = AllLevels [Constants.selectedLevel].LevelTask [taskNumber-1].finalCam.localEulerAngles;
			}

			// Stops the walk animation and sets isBusy on the player while the result is shown.
			SingletonForScripts<References>.Instance.player.GetComponent<PlayerController> ().GetComponent<Animator> ().SetFloat ("motion", 0);
		    SingletonForScripts<References>.Instance.player.GetComponent<PlayerController> ().isBusy = true;
			isMissionCompleted = true; 
			// Invoke looks the method up by its name, so renaming MissionCompleteDisplay breaks
			// this call without a compile error.
			Invoke ("MissionCompleteDisplay", 4);
			
			// Progress is saved at once, four seconds before the completion screen appears.
			SingeltonBase<GameManager>.Instance.SaveNextLevel(Constants.selectedLevel);
			FindObjectOfType<PlayerParticleSystem>().ShowHide("levelcomplete", true);
            // Level numbers in the event are 1-based: selectedLevel 0 logs
            // "GamePlay:LevelComplete:1".
            SingeltonBase<GAManager>.Instance.LogDesignEvent("GamePlay:LevelComplete:" + (Constants.selectedLevel + 1));
            SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.LEVELCOMPLETIONSOUND);
        }
		else if (!isMissionCompleted)
		{
			
			if (AllLevels [Constants.selectedLevel].LevelTask [taskNumber-1].finalCam != null)
			{
				CamShow.enabled = true;
				CamShow.transform.position = AllLevels [Constants.selectedLevel].LevelTask [taskNumber-1].finalCam.position;
				CamShow.transform.localEulerAngles = AllLevels [Constants.selectedLevel].LevelTask [taskNumber-1].finalCam.localEulerAngles;
				if (GameObject.FindWithTag ("MenuBar"))
				{
					GameObject.FindWithTag ("MenuBar").GetComponent<CanvasGroup> ().alpha = 0;
				}
			}  

			// Shows the finished task's final camera for 3 s, then starts the next task.
			Invoke ("ShowNextTask", 3);
		}
	}

	void SetLevelFail()
	{
		// Runs the fail sequence only on the first call: later TaskFail calls do nothing.
		if (!isMissionFail)
		{ 
			isMissionFail = true;
			if (GameObject.FindWithTag ("MenuBar"))
			{
				GameObject.FindWithTag ("MenuBar").GetComponent<CanvasGroup> ().alpha = 0;
			}

			SingletonForScripts<References>.Instance.player.GetComponent<PlayerController> ().GetComponent<Animator> ().SetFloat ("motion", 0);
		   SingletonForScripts<References>.Instance.player.GetComponent<PlayerController> ().isBusy = true;
		    Invoke ("MissionFailDisplay", 3); 
                SingeltonBase<GAManager>.Instance.LogDesignEvent("GamePlay:LevelFailed:" + (Constants.selectedLevel + 1));
                SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.LEVELFAIL);
            
        }
    }

	void ShowNextTask()
	{
		ShowMission();
		// Runs after ShowMission has activated the new task's prefab.
		GameObject.FindWithTag("Player").GetComponent<InteractionManager>().DestroyOnNewTask();

	}

	void MissionCompleteDisplay()
	{
        SingeltonBase<GameManager>.Instance.LevelComplete();
        
	}

	void MissionFailDisplay()
	{
        SingeltonBase<GameManager>.Instance.LevelFail(); 
        
	}

	/// <summary>
	/// Entry point for task scripts. Each call counts one finished task.
	/// </summary>
	public void TaskComplete()
	{
		taskNumber ++;
		CheckMissionComplete ();

	}

	public void TaskFail()
	{
		SetLevelFail ();
	}
	
	void ResetAll()
	{
		foreach (GameObject go in allPrefabs)
		{
			go.SetActive(false);
		}
	}

	void FillAlldata()
	{
		// Rebuilds each task's preview list from children named CamPosition1 to CamPosition3, in
		// that order, skipping any that are missing. Clearing first keeps a repeat call from
		// adding duplicates.
		foreach (Task item in AllLevels [Constants.selectedLevel].LevelTask)
		{
			item.CamPosition.Clear ();
			if (item.TaskPrefab.transform.FindChild ("CamPosition1"))
				item.CamPosition.Add (item.TaskPrefab.transform.FindChild ("CamPosition1").transform);
			if (item.TaskPrefab.transform.FindChild ("CamPosition2"))
				item.CamPosition.Add (item.TaskPrefab.transform.FindChild ("CamPosition2").transform);
			if (item.TaskPrefab.transform.FindChild ("CamPosition3"))
				item.CamPosition.Add (item.TaskPrefab.transform.FindChild ("CamPosition3").transform);
			// Without a StartPosition child, startPosition keeps whatever it held before.
			if (item.TaskPrefab.transform.FindChild ("StartPosition"))
				item.startPosition = item.TaskPrefab.transform.FindChild ("StartPosition").transform;
			
			if (item.TaskPrefab.transform.FindChild ("finalCam"))
				item.finalCam = item.TaskPrefab.transform.FindChild ("finalCam").transform;
			else
				item.finalCam = item.TaskPrefab.transform.FindChild ("CamPosition1").transform;
		}
	}

	[System.Serializable]
	public class Mission
	{
		public Task[] LevelTask;
		/// <summary>
		/// Number of completed tasks that ends the level. It is kept separately from
		/// LevelTask.Length.
		/// </summary>
		public int NumberOfTask;
	}
	[System.Serializable]
	public class Task
	{
		public GameObject TaskPrefab;
		public string TaskText;
		/// <summary>
		/// Filled at runtime by FillAlldata, not set in the Inspector.
		/// </summary>
		[HideInInspector]public List<Transform> CamPosition;
		[HideInInspector]public Transform finalCam;
		[HideInInspector]public Transform startPosition;
	}
}
