/*
 * Drives a NavMeshAgent toward Target, which Start sets once, and switches the Animator's "motion"
 * float between 1 while walking and 0 once stopped. The first time it comes within 2 units of
 * Target it stops the animation, clears active and schedules setFalse 3 seconds later. A Player
 * entering its trigger schedules the same call.
 */
using UnityEngine;

public class BookFind : MonoBehaviour
{
    public Transform Target;
    NavMeshAgent _agent;
    Animator _ani;
    public bool active;
    bool nearPlayer;
    // Use this for initialization
    void Start()
    {
        _ani = GetComponent<Animator>();
        _agent = GetComponent<NavMeshAgent>();
        SetTarget(Target);
    }

    public void SetTarget(Transform target)
    {
        active = true;
        _ani.SetFloat("motion", 1);
        // The destination is read from target's position only at this moment, and Update never
        // calls SetDestination again, so later movement of the target is not followed.
        _agent.SetDestination(target.position);
    }

    // Update is called once per frame
    void Update()
    {

        if (active)
        {
            _ani.SetFloat("motion", 1);
            if (Vector3.Distance(transform.position, Target.position) < 2f && !nearPlayer)
            {
                Invoke("setFalse", 3);
                nearPlayer = true;
                _ani.SetFloat("motion", 0);
                active = false;
            }
        }
        else
        {
            _ani.SetFloat("motion", 0);
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
            Invoke("setFalse", 3);
        }
    }

    void setFalse()
    {
    }
}
