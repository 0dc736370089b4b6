/*
 * Keeps the class bell hidden until the Player first enters this trigger. That entry shows the
 * bell, advances the objective, sets the player's HelpIndex to 1 and shows a tutorial line; later
 * entries do nothing.
 */
using UnityEngine;

public class LockerRoomTrigger : MonoBehaviour {

	bool UpdateNextObjective;
	public GameObject ClassBell;
	// Use this for initialization
	void Start () {

		ClassBell.SetActive(false);
		UpdateNextObjective = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	void OnTriggerEnter (Collider obj)
	
	{
		if(obj.CompareTag("Player") && !UpdateNextObjective)
		{
			UpdateNextObjective = true;
			ClassBell.SetActive(true);
			SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
			GameObject.FindWithTag("Player").GetComponent<TalkingBehaviour>().HelpIndex = 1;
			SingletonForScripts<TutorialManager>.Instance.DialogBox(true,"This Locker Room seems crowded. Use class bell to empty this room.",4);
		}
	}


}
