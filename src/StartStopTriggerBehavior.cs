/*
 * Turns the fruit-fight NPC controllers on while the player is inside this trigger and off when
 * the player leaves. Only the first entry advances the objective.
 */
using UnityEngine;

public class StartStopTriggerBehavior : MonoBehaviour
{
	private bool first = true;

	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

	private void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Player"))
		{
            if (first)
            {
                first = false;
                SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
            }

			foreach (var npc in FindObjectOfType<FruitsFight>().npcs)
			{
				// The player's own entry in npcs is skipped, so only the other entries have their
				// controllers toggled.
				if(npc != SingletonForScripts<References>.Instance.player)
				{
					npc.GetComponent<FruitsFightNpcController>().startBehavior = true;
				}
			}
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		if (collider.CompareTag("Player"))
		{
			foreach (var npc in FindObjectOfType<FruitsFight>().npcs)
			{
				if (npc != SingletonForScripts<References>.Instance.player)
				{
					npc.GetComponent<FruitsFightNpcController>().startBehavior = false;
				}
			}
		}
	}
}
