using UnityEngine;

public class DisableTeacher : MonoBehaviour
{
    public GameObject TeacherOld;
    public GameObject Teacher1;
    public GameObject Teacher2;
    public GameObject target;
    /// <summary>
    /// Teacherback reads taskdone when the teacher reaches the door. If it is still false then, the
    /// task fails.
    /// </summary>
    public bool taskdone = false;
    
    void Start()
    {
        TeacherOld.SetActive(false);
        Teacher1.SetActive(true);
        // Teacher2 starts walking to the target eight seconds after this task starts.
        Invoke("SetTeacherTarget", 8f);
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void SetTeacherTarget()
    {
        Teacher2.GetComponent<UnityEngine.NavMeshAgent>().SetDestination(target.transform.position);
        Teacher2.GetComponent<NPCFollow>().StartBehavior(); /*This snippet starts the teacher using the run time behavior
        method of the npc follow script*/
    }
}
