/*
 * Walks an NPC through Positions in order, starting at the first point. Each frame, once within
 * 0.3 units of the current point, NextPosition advances the index and re-aims the agent. After the
 * last point the NPC stops, its animation goes idle and, if sound is on, its AudioSource plays.
 * The stop flag keeps this end step from running again.
 */
using UnityEngine;

public class NpcWalk : MonoBehaviour {
    public Transform[] Positions;
    Animator _ani;
    NavMeshAgent _agent;
    Vector3 currentPosition;
    Vector3 CurrentEularAngle;
    bool canmove;
    bool stop;
    int i;
	void Start () {
        _ani = GetComponent<Animator>();
        _agent = GetComponent<NavMeshAgent>();
        // Positions must hold at least one point, because i starts at 0 and is read here.
        currentPosition = Positions[i].position;
        canmove = true;
	}

    void Update()
    {
        // Points are compared and walked to in world space.
        if (Vector3.Distance(transform.position, currentPosition) < .3f && !stop)
        {
            NextPosition();
        }
        if (canmove)
        {
            _ani.SetFloat("motion", 1);
            // The destination is re-sent every frame while canmove is set, even though it changes
            // only in NextPosition.
            _agent.SetDestination(currentPosition);
        }
    }


    void NextPosition()
    {
        i++;
        if (Positions.Length > i)
        {
            canmove = true;
            currentPosition = Positions[i].position;
            CurrentEularAngle = Positions[i].localEulerAngles;
           
        }
        else
        {
            if (UserPrefs.isSound)
            {
                GetComponent<AudioSource>().Play();
            }
            _ani.SetFloat("motion", 0);
            canmove = false;
            stop = true;
        }
    }
    public void PickInHand()
    {
        _ani.SetTrigger("pick");
    }
}
