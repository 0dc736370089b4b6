/*
 * Makes an NPC follow the object tagged Player, found once in Start. While active, it re-targets
 * the player each frame unless within 1 unit, where the animation idles. Entering a BusStop
 * trigger while active clears active, which stops the agent, and adds one to BusStopTask.Kids if
 * that task exists. The active guard means each NPC is counted at most once until SetTarget
 * activates it again.
 */
using UnityEngine;

public class SchoolBusNpc : MonoBehaviour {
    public Transform Target;
    NavMeshAgent _agent;
    Animator _ani;
    public bool active;
    bool nearPlayer;
	// Use this for initialization
	void Start () {
        _ani = GetComponent<Animator>();
        _agent = GetComponent<NavMeshAgent>();
        Target = GameObject.FindWithTag("Player").transform;
        SetTarget(Target);
    }

    public void SetTarget(Transform target)
    {
        active = true;
        _ani.SetFloat("motion", 1);
        _agent.SetDestination(target.position);
    }

    // Update is called once per frame
    void Update()
    {

        if (active)
        {
            // Inside 1 unit the destination is not refreshed, so the agent keeps its last one
            // while the animation idles.
            if (Vector3.Distance(transform.position, Target.position) < 1)
            {
                _ani.SetFloat("motion", 0);
            }
            else
            {
                SetTarget(Target);
            }
        }
        else
        {
            _agent.Stop();
            _ani.SetFloat("motion", 0);
            nearPlayer = false;
        }
    }
    void setFalse()
    {
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.CompareTag("BusStop") && active)
        {
            active = false;

            if (FindObjectOfType<BusStopTask>())
            {
                FindObjectOfType<BusStopTask>().Kids++;

            }
        }
    }
}
