/*
 * Runs a timed sequence in which the player cheers up a teacher. Invoke calls chain the hint and
 * the dance spot. Dance and StopDancing play a failed try, and BuyChocolates, Chocolates and
 * GiveChocolates end the task. Each later step uses an object that an earlier step activates.
 */
using UnityEngine;

public class MakeTeacherHappy : MonoBehaviour
{
    public GameObject oldTeacher;
    public GameObject teacher;
    public Transform teachersHand;
    public GameObject dancePosition;
    public GameObject vendingMachineTrigger;
    public GameObject chocolate;
    public GameObject chocolateTrigger;
    public Transform playerPosition;

    private GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        // The player is cached only here, and every later step reads it, so Start must run before
        // Dance, BuyChocolates or GiveChocolates.
        player = SingletonForScripts<References>.Instance.player;
        // this disables the old teacher and starts the teaching animation of the new teacher
        oldTeacher.SetActive(false);
        teacher.GetComponent<Animator>().SetTrigger("teaching");
        // The timed chain waits 13 s for the hint and 3 s more before the dance spot opens, 16 s
        // in all.
        Invoke("ShowText", 13f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void ShowText()
    {
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true,
            "Maybe a little dance will make her happy?", 3f);
        Invoke("EnableDanceCollider", 3f);
    }

    void EnableDanceCollider()
    {
        // NextObjective is called here, in StopDancing and in Chocolates, so the objective list
        // moves three steps over the sequence.
        SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
        dancePosition.SetActive(true);
    }

    public void Dance()
    {
        // isBusy stays true for the five seconds until StopDancing clears it.
        player.GetComponent<PlayerController>().isBusy = true;
        player.transform.position = dancePosition.transform.position;
        player.transform.eulerAngles = dancePosition.transform.localEulerAngles;
        player.GetComponent<Animator>().SetInteger("dance", 3);
        Invoke("StopDancing", 5f);
        // Playing angry teacher
        teacher.GetComponent<Animator>().SetTrigger("angry");
    }

    void StopDancing()
    {
        player.GetComponent<PlayerController>().isBusy = false;
        player.GetComponent<Animator>().SetInteger("dance", 0);
        SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "STOP! STOP! Your dance is making her angry" +
                                                                      " instead.", 3f);
        SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
        // The vending machine trigger is activated only after the dance has failed.
        vendingMachineTrigger.SetActive(true);
    }

    public void BuyChocolates()
    {
        player.GetComponent<PlayerController>().isBusy = true;
        player.transform.position = playerPosition.position;
        player.transform.eulerAngles = playerPosition.eulerAngles;
        player.GetComponent<Animator>().SetTrigger("open");
        // The player stays busy for the 2 s the open animation has before Chocolates runs.
        Invoke("Chocolates", 2f);
    }

    void Chocolates()
    {
        player.GetComponent<PlayerController>().isBusy = false;
        SingletonForScripts<ObjectiveManager>.Instance.NextObjective();
        chocolate.SetActive(true);
        SingletonForScripts<References>.Instance.ShowHideButton(ButtonType.PickupButton, true);
        // The chocolate is handed to the interaction system as the object to pick up, after the
        // pickup button is shown.
        FindObjectOfType<InteractionManager>().ToPickUp = chocolate;
    }

    public void GiveChocolates()
    {
        teacher.GetComponent<Animator>().SetTrigger("comeback");
        // Parenting to the hand makes the chocolate follow the teacher's animation, and the fixed
        // local offset and rotation set its pose relative to the hand.
        chocolate.transform.parent = teachersHand;
        chocolate.transform.localPosition = new Vector3(-0.085f, -0.038f, -0.002f);
        chocolate.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
        FindObjectOfType<QuestSystem>().TaskComplete();
    }
}
