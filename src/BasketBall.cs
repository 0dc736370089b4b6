/*
 * Runs a timed shooting minigame: while active, a meter cycles from 0 to 1, and StopMeter turns
 * its value into a throw force and counts the try. Hoop checks report hits through
 * HitSuccessfulTry. After each throw a coroutine either resets the ball and restarts the meter or,
 * after the last try, decides pass or fail.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BasketBall : MonoBehaviour {

	public Text Shoots, Score;

	public Image MeterUi;
	public float Meter, ChangeSpeed;
	
	public bool isStartMeter;
	bool ballinhand;
	Vector3 startPosition;
	public bool[] Tries_Result;
	public int currentTry;
	
	[Tooltip("Health value between 0 and 100.")]
	[Space(20)]
	public Transform defaultPosition;
	public GameObject basketBall;

	[Tooltip("Tries")]
	[Space(20)]
	public int No_of_Tries = 5;

	void Start()
	{
		currentTry = 0;
		Tries_Result = new bool[No_of_Tries];
		
		for (int i = 0; i<Tries_Result.Length; i++)
		{
			Tries_Result[i] = false;
		}
		
		GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetTrigger("Ballinhand");
		
		Meter = 0;
		MeterUi.fillAmount = Meter;
	}
	
	void ResetBall()
	{
		
	}
	
	void Update () 
	{
		// Re-fires every frame while the ball is in hand; a throw clears this and reset restores
		// it three seconds later.
		if(ballinhand==true)
		{
			GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetTrigger("Ballinhand");
		}
		
		if(isStartMeter)
		{
			// Meter rises by ChangeSpeed per second and wraps to zero at 1, so the bar loops until
			// stopped.
			if(Meter < 1)
			{
				Meter += Time.deltaTime * ChangeSpeed;
			}
			if(Meter >= 1)
			{
				Meter = 0;
			}
			MeterUi.fillAmount = Meter;
		}

		Shoots.text = "Tries : " + currentTry + "/" + No_of_Tries;
		Score.text = "Score : " + Total_Successful_Tries () + "/" + No_of_Tries;
	}
	
	public void StartMeter()
	{
	
		isStartMeter = true;

	}

	void reset()
	{
		ballinhand=true;

	}


	public void StopMeter()
	{	
		SingletonForScripts<TutorialManager>.Instance.HideDialog();
		ballinhand=false;

		GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetTrigger ("normal");

		GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetTrigger ("basketball");
	
		
		isStartMeter = false;

		Invoke ("reset", 3f);
			
		// Stops within 0.70–0.86 snap to 0.75, giving throw force 7.5; outside that window, a stop
		// at 0.62 gives 6.2.
		if (Meter >= 0.70f && Meter <= 0.86f) {
			Meter = 0.75f;
				}
		
		FindObjectOfType<ThrowBall>().Throw(Meter * 10);
		
		transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = false;
		
		
		Meter = 0;
		currentTry++;
		
		// With 5 tries, the fourth throw gives 5 > 5, which is false, and the ball resets; the
		// fifth gives 6 > 5 and ends the level.
		if (currentTry + 1 > No_of_Tries)
			StartCoroutine(LevelCompleteAction(4));
		else
			StartCoroutine(ResetPosition(4));
		
	}

	public void HitSuccessfulTry()
	{
		// StopMeter has already counted the throw, so the current shot is at index currentTry - 1.
		Tries_Result[currentTry-1] = true;
	}

	public int Total_Successful_Tries()
	{
		int score = 0;
		
		foreach (bool result in  Tries_Result)
		{
			if(result)
			{
				score++;
			}
		}
		
		return score;
	}
	
	IEnumerator ResetPosition(float wait)
	{
		yield return new WaitForSeconds(2);
		
		// A miss is judged by the second hoop check alone; both flags are cleared only after the
		// further wait.
		if (!FindObjectOfType<BasketBallCheckTwo>().isBallPassed)
		    	Instantiate(Resources.Load("Effects/Fail"));

		yield return new WaitForSeconds(wait/2);
		
		FindObjectOfType<BasketBallCheckOne>().isBallPassed = false;
		FindObjectOfType<BasketBallCheckTwo>().isBallPassed = false;
		
		
		
		basketBall.GetComponent<ThrowBall>().throwActive = false;
		basketBall.GetComponent<Rigidbody>().isKinematic = true;
		
		basketBall.transform.position = defaultPosition.position;
		basketBall.transform.rotation = defaultPosition.rotation;
				
		MeterUi.fillAmount = 0f;
		
		transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = true;

		StartMeter();
	}
	
	public bool isLevelCleared()
	{
		int no_of_tries = No_of_Tries;
		
		// Odd counts round up before halving: 5 tries needs 6/2 = 3 hits, and 4 tries needs 2.
		if(No_of_Tries%2 != 0)
		 	no_of_tries++;
		
		if(Total_Successful_Tries() < no_of_tries/2)
			return false;
		
		return true;
	}
	
	IEnumerator LevelCompleteAction(float wait)
	{
		yield return new WaitForSeconds(wait);
		
		transform.parent.gameObject.SetActive(false);
		
		if(isLevelCleared())
		{
			
			if(FindObjectOfType<BasketBallTrigger>())
				FindObjectOfType<BasketBallTrigger>().BasketBallEnded();

		}
		else
		{
			FindObjectOfType<BasketBallTrigger>().HideBasketBallHud();

			
			FindObjectOfType<QuestSystem>().TaskFail();
		}
		
	}
	
	
}
