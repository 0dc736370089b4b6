/*
 * Two-step task. Steal moves the player to the assignment, hands it to the pickup logic, plays the
 * left-hand pick, enables the dustbin trigger and advances the objective. Dustbin moves the player
 * to the bin, locks them and plays "open". One second later HideAssignment deactivates the
 * assignment and completes the task.
 */
using UnityEngine;

public class StealAssignment : MonoBehaviour
{
    public GameObject assignment;
    public GameObject dustbinTrigger;
    public Transform assignmentPosition;
    public Transform dustbinPosition;
    GameObject player;

    private void Start()
    {
        // Both Steal and Dustbin rely on this cached player, so they must be called after Start.
        player = SingletonForScripts<References>.Instance.player;
    }

    private void Update()
    {

    }

    public void Steal()                                                                                 //click to pic up assignment
    {
        player.transform.position = assignmentPosition.position;                                        //animation to reach assigment
        player.transform.eulerAngles = assignmentPosition.eulerAngles;
        // The pickup target is set before PickAnimate so the animation acts on this assignment
        // object.
        player.GetComponent<InteractionManager>().ToPickUp = assignment;
        player.GetComponent<HandPosition>().PickAnimate();                                              //activate hand pick animation by left hand
        // Enabling this trigger is what opens the second, dustbin step.
        dustbinTrigger.SetActive(true);                                                                 //activate next assiment to reach dustbin
        SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
    }

    public void Dustbin()                                                                               //throw to dustbin
    {
        player.GetComponent<Animator>().SetTrigger("open");                                             //activate dustbin open animation
        player.GetComponent<PlayerController>().isBusy = true;
        player.transform.position = dustbinPosition.position;                                           //animation to reach dustbin
        player.transform.eulerAngles = dustbinPosition.eulerAngles;                                
        // The one-second delay lets the open animation play before the assignment disappears.
        Invoke("HideAssignment", 1);                                                                                        //assignment deactive
    }

    private void HideAssignment()
    {
        assignment.SetActive(false);
        FindObjectOfType<QuestSystem>().TaskComplete();
    }
}
