/*
 * Counts down a task timer and shows the remaining whole seconds. SetTimmer starts it only if no
 * countdown is running. Update counts only while afterPriview is true and no object tagged
 * "LevelExit" exists. When time runs out, or OffTimmer is called, it shows 0 and hides the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimmerSystem : MonoBehaviour
{
	public GameObject TimmerImage;
	public Text TimmerText;
	public bool afterPriview;
	private float TaskTime;
	private float currentTime;
	private bool isTimmerStart;
	private bool startTimmer;

	void Start ()
	{
	}

	void Update ()
	{
		if(GameObject.FindGameObjectWithTag("LevelExit"))
		{
			return;
		}
		if (startTimmer && afterPriview && currentTime <= TaskTime)
		{ 
			currentTime += Time.deltaTime;
			// Truncates toward zero: TaskTime 10 after 3.4 s shows 6.
			TimmerText.text = ((int)(TaskTime - currentTime)).ToString();
			if (currentTime >= TaskTime)
			{
				TimmerText.text = "0";
				TimmerEnd ();
				isTimmerStart = false;
				startTimmer = false;
				TimmerImage.SetActive (false);
			}
		}
	}

	public void SetTimmer (float Time)
	{
		if (!startTimmer)
		{
			startTimmer = true;
			TaskTime = Time;
			currentTime = 0;
			isTimmerStart = true;
			TimmerImage.SetActive (true);
			TimmerText.text = Time.ToString ();
		}
	}

	public void OffTimmer ()
	{
		TimmerText.text = "0";
		isTimmerStart = false;
		startTimmer = false;
		TimmerImage.SetActive (false);
	}

	void TimmerEnd ()
	{
		if (isTimmerStart)
		{
			isTimmerStart = false;
		}
	}
}
