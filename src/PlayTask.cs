using UnityEngine;

// Tutorial Task for Playground
// 1. Play with dog
// trigger to play

public class PlayTask : MonoBehaviour {

	//	bool for Throw Ball to target Direction
	public Transform direction;
	public bool BallBroughtBack;

	private bool ballThrow;
	public GameObject cat;
	public GameObject boy;

	/// <summary>
	/// The player faces direction and throws once. The pet is activated 1.5 seconds later.
	/// </summary>
	public void ThrowBall()
	{
		if (!ballThrow) {
			GameObject.FindWithTag ("Player").transform.localEulerAngles = direction.localEulerAngles;
			GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetTrigger ("throw");
			GameObject.FindWithTag ("Player").GetComponent<Animator> ().SetFloat ("motion", 0f);
			GameObject.FindWithTag ("Player").GetComponent<PlayerController> ().isBusy = true;
			ballThrow = true;
			Invoke ("ActiveDog", 1.5f);
		}
	}

	// Dog runs to bring back the ball
	void ActiveDog()
	{
		cat.GetComponent<CatBallTask>().active = true;
		if(boy != null)
		{
			// boy is optional, and cat is required.
			boy.GetComponent<CatBallTask>().active = true;
		}

	}

	//	recieved Back Ball
	public void GotBackBall()
	{
		// The first return ends the task after 2 seconds. Later returns do nothing.
		if (!BallBroughtBack) {
			BallBroughtBack = true;
			Invoke ("EndTask", 2f);
		}
	}

	void EndTask()
	{
		GameObject.FindWithTag ("Player").GetComponent<PlayerController> ().isBusy = false;
		FindObjectOfType<QuestSystem> ().TaskComplete ();
	}

}
