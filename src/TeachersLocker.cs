/*
 * Sends Teacher toward the target object's current position through its NavMeshAgent, then starts
 * its NPCFollow behaviour.
 */
using UnityEngine;

public class TeachersLocker : MonoBehaviour
{
    public GameObject Teacher;
    public GameObject target;
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    public void SetTeacherTarget()                                              //callback on electric button interaction
    {
        Teacher.GetComponent<NavMeshAgent>().SetDestination(target.transform.position);
        Teacher.GetComponent<NPCFollow>().StartBehavior();
    }
}
