/*
 * Handles the electricity switch. TurnElectricityOff locks the player, plays the hand animation
 * and disables this collider and the use button so the switch cannot fire twice. It then sends
 * every teacher walking to one shared target. Three seconds later EndTask frees the player and
 * completes the quest task.
 */
using UnityEngine;

public class MeetingTask : MonoBehaviour
{
    public RuntimeAnimatorController teacherController;
    public GameObject[] teachers;
    public Transform teachersTarget;
    GameObject player;

    private void Start()
    {
        // Cached once here, so TurnElectricityOff must not run before Start.
        player = SingletonForScripts<References>.Instance.player;
    }

    private void Update()
    {

    }

    public void TurnElectricityOff()                                                    //electric button interaction
    {
        player.GetComponent<PlayerController>().isBusy = true;
        player.GetComponent<Animator>().SetTrigger("open");                             //player animation using hand to turn off
        GetComponent<BoxCollider>().enabled = false;
        SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.UseButton, false);          //hides button on mobile screen 
        foreach (var teacher in teachers)                                               //teachers goes back
        {
            teacher.GetComponent<Animator>().runtimeAnimatorController = teacherController;             //start walking animation
            // The agent is enabled before its destination is set two lines below, since a disabled
            // agent cannot take one.
            teacher.GetComponent<NavMeshAgent>().enabled = true;
            teacher.GetComponent<BoxCollider>().enabled = true;
            teacher.GetComponent<NPCFollow>()._npcAgent.destination = teachersTarget.position;
            teacher.GetComponent<NPCFollow>().StartBehavior();
        }
        // The 3-second delay lets the hand animation and the teachers' departure play out first.
        Invoke("EndTask", 3);      //task is complete and next assignment starts
    }
      
    void EndTask()
    {
        player.GetComponent<PlayerController>().isBusy = false;
        FindObjectOfType<QuestSystem>().TaskComplete();
    }
}
