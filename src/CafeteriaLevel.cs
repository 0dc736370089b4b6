/*
 * Tracks cafeteria progress flags. The first GiveFoodToFriend call schedules OnEnd three seconds
 * later, which frees the player, triggers the "normal" animation, completes the quest task and
 * advances the objective.
 */
using UnityEngine;

public class CafeteriaLevel : MonoBehaviour
{
    private bool isFoodGivenToFriend;
    public bool isBullyBeaten;
    public bool isMoneyDrawnFromATM;
    public GameObject ATMCanvas;
    void Start ()
    {
        isFoodGivenToFriend = false;
        isMoneyDrawnFromATM = false;
        isBullyBeaten = true;
    }
	
	public void GiveFoodToFriend()
    {
        if(isFoodGivenToFriend == false)
        {
            isFoodGivenToFriend = true;
            // Invoke looks OnEnd up by name, so renaming that method breaks this call.
            Invoke("OnEnd", 3.0f);
        }
    }

    void OnEnd()
    {
        GameObject.FindWithTag("Player").GetComponent<PlayerController>().isBusy = false;
        GameObject.FindWithTag("Player").GetComponent<Animator>().SetTrigger("normal");
        FindObjectOfType<QuestSystem>().TaskComplete();
        SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
    }
}
