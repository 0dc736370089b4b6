/*
 * Sends a cat to fetch a ball once a caller invokes SetTarget, since Start sets no destination.
 * While active, it chases Target until within 2 units, then makes the ball kinematic, parents it
 * at catMout and heads for Player. Within 2 units of Player it reports GotBackBall to PlayTask
 * once, clears active and stops the agent. bringBack and gotBall make each step happen once.
 */
using UnityEngine;

public class CatBallTask : MonoBehaviour {
    public Transform Target;
    public Transform Player;
    public Transform catMout;
    NavMeshAgent _agent;
    Animator _ani;
    public bool active;
    bool bringBack;
    bool gotBall;
	void Start () {
        _ani = GetComponent<Animator>();
        _agent = GetComponent<NavMeshAgent>();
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
            _ani.SetFloat("motion", 1);
            if (!gotBall)
            {
                // The destination is re-issued every frame, so the agent follows the ball or the
                // player if they move.
                SetTarget(Target);
            }
            if (gotBall)
            {
                SetTarget(Player);
            }
            if (Vector3.Distance(transform.position, Target.position) < 2f && !gotBall)
            {
                // Making the ball kinematic stops physics from pulling it out of the mouth once it
                // is parented and zeroed at catMout.
                Target.GetComponent<Rigidbody>().isKinematic = true;
                Target.transform.SetParent(catMout);
                Target.transform.localPosition = Vector3.zero;
                gotBall = true;
             }
            if (gotBall && !bringBack && Vector3.Distance(transform.position, Player.position) < 2f)
            {
                bringBack = true;
                active = false;
                FindObjectOfType<PlayTask>().GotBackBall();
                _agent.Stop();
            }
        }
        else
        {
            _ani.SetFloat("motion", 0);
        }
    }
}
