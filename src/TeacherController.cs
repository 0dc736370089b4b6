using UnityEngine;

public class TeacherController : MonoBehaviour
{
   public GameObject teacherTarget;

    private NavMeshAgent _navMeshAgent;

    void Awake()
    {
        _navMeshAgent = GetComponent<NavMeshAgent>();
    }

    private void Start()
    {
        // The destination is set before StartBehavior so the walk starts toward the seat target.
        _navMeshAgent.destination = teacherTarget.transform.position;
        GetComponent<NPCFollow>().StartBehavior(); /*This snippet starts the npc using the start method of the npcfollow script*/
        // EnableComponents turns the animator and agent on two seconds after the walk starts.
        Invoke("EnableComponents", 2f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Triggers are told apart by GameObject name, so renaming TeacherEnterTrigger or
    /// TeacherSitPosition in the scene silently disables these branches.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.name == "TeacherEnterTrigger")
        {
            // If the player is already seated, nothing happens at the door and the task is left to
            // the seat branch.
            if (!FindObjectOfType<PinTask>().playerSit)
            {
                GetComponent<NPCFollow>().startWalking = false;
                gameObject.transform.LookAt(SingletonForScripts<References>.Instance.player.transform);
                SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "You were supposed to complete the " +
                                                                              "task before the teacher enter the class.",
                5f);
                FindObjectOfType<QuestSystem>().TaskFail();/*This condition checks if the player don't complete the task
                before the teacher enter the class based on the state of the playersit*/
            }
        }
        else if (collider.name == "TeacherSitPosition")
        {
            // startWalking is cleared at once, so entering the seat trigger again cannot complete
            // the task a second time.
            if (GetComponent<NPCFollow>().startWalking)
            {
                GetComponent<NPCFollow>().startWalking = false;
                // Zeroing the agent velocity and snapping to the seat's position and rotation
                // places her exactly on the seat before the sit animation.
                _navMeshAgent.velocity = Vector3.zero;
                gameObject.transform.position = collider.transform.position;
                gameObject.transform.eulerAngles = collider.transform.localEulerAngles;
                gameObject.GetComponent<Animator>().SetBool("sit", true);
                // The hurt sound is played 2.2 seconds after the pin reaction trigger.
                gameObject.GetComponent<Animator>().SetTrigger("pinreaction");
                /* This Snippet stops the teacher when she reaches her seat and makes the teacher sit down by 
                 enabling the bool sit in the animator */
                Invoke("PlayTeacherSound", 2.2f);
                FindObjectOfType<QuestSystem>().TaskComplete();
            }
        }
    }

    void EnableComponents() // this method enables the animator and the nav mesh agent of the teacher
    {
        GetComponent<Animator>().enabled = true;
        GetComponent<NavMeshAgent>().enabled = true;
        // A disabled agent takes no destination, so the seat is set again once it is enabled.
        _navMeshAgent.destination = teacherTarget.transform.position;
    }

    void PlayTeacherSound()
    {
        SingeltonBase<SoundManager>.Instance.PlaySound(GameManager.SoundState.TEACHERGETTINGHURT);
    }
}
