/*
 * Keeps isAtBasketBallCourt true while the player is inside this trigger, setting it on each
 * OnTriggerStay physics step and clearing it on exit.
 */
using UnityEngine;

public class PlayerHelpTrigger : MonoBehaviour
{
	public bool isAtBasketBallCourt;

	void Start()
	{
		isAtBasketBallCourt=false;
	}

	void OnTriggerStay(Collider obj)
	{
		if(obj.CompareTag("Player"))
		{
			isAtBasketBallCourt=true;
		}
	}

	void OnTriggerExit(Collider obj)
	{
		if(obj.CompareTag("Player"))
		{
			isAtBasketBallCourt=false;
		}
	}
}
