using UnityEngine;

public class Teacherback : MonoBehaviour
{
    public GameObject teacherTarget;
    private NavMeshAgent _navMeshAgent;
    
    void Awake()
    {
        _navMeshAgent = GetComponent<NavMeshAgent>();
    }

    void Start()
    {
        // The destination, behavior, animator and agent are all set up together ten seconds after
        // start.
        Invoke("EnableComponents", 10f);
    }

    void EnableComponents()
    {
        // The agent is enabled first, as a disabled agent takes no destination, and the destination
        // is set before StartBehavior so the walk starts toward the snack spot.
        GetComponent<NavMeshAgent>().enabled = true;
        _navMeshAgent.destination = teacherTarget.transform.position;
        GetComponent<NPCFollow>().StartBehavior(); /*This snippet starts the teacher using the run time behavior
        method of the npc follow script*/
        GetComponent<Animator>().enabled = true;
    }
    
    private void OnTriggerEnter(Collider collider)
    {
        // Triggers are matched by GameObject name, so renaming TeacherEnterTrigger or
        // SnackPosition in the scene silently disables these branches.
        if (collider.name == "TeacherEnterTrigger")
        {
            if (!FindObjectOfType<DisableTeacher>().taskdone) /* this condition checks if the player didn't 
                complete the task to make the task fail*/
            {
                GetComponent<NPCFollow>().startWalking = false;
                gameObject.transform.LookAt(SingletonForScripts<References>.Instance.player.transform);
                SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "You were supposed to complete the " +
                                                                              "task before the teacher enter the class.",
                    5f);
                FindObjectOfType<QuestSystem>().TaskFail();
            }
        }
        else if (collider.name == "SnackPosition")
        { 
            // startWalking is cleared at once, so entering SnackPosition again cannot complete the
            // task a second time.
            if (GetComponent<NPCFollow>().startWalking)
            {
                GetComponent<NPCFollow>().startWalking = false; /*This snippet stops the teacher when she reaches 
                a given target*/
                _navMeshAgent.velocity = Vector3.zero;
                // After the velocity is zeroed, snapping to the spot's position and rotation
                // leaves her standing exactly on it.
                gameObject.transform.position = collider.transform.position;
                gameObject.transform.eulerAngles = collider.transform.localEulerAngles;
                FindObjectOfType<QuestSystem>().TaskComplete();
            }
        }
    }
}
