/*
 * Handles the one-time vending machine use: it plays the drink animation and gives XP, then two
 * seconds later frees the player and completes the task. Other scripts read isPascodeEntered, or
 * check whether this component exists, to tell this level apart.
 */
using UnityEngine;

public class VendingMachine:MonoBehaviour
{
	public bool isPascodeEntered;
	public GameObject ATM_Canvas;
	void Start()
	{
		isPascodeEntered=false;
	}

	public void VendingMachineOpened()
	{
		if(!isPascodeEntered)
		{
			GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().SetTrigger("drink");
			isPascodeEntered=true;
			Invoke("OnEnd",2f);
			FindObjectOfType<XpSystem>().UpdateXpBar(5);
		}
	}

	void OnEnd()
	{
		GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy=false;
		GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("normal");
		FindObjectOfType<QuestSystem>().TaskComplete();
	}

	public void HideHud()
	{
		ATM_Canvas.SetActive(false);
	}
}
