/*
 * Wanders an agent between random NavMesh points within wanderRadius of where it stands. Start and
 * OnEnable each pick a point and set it as the destination. Update acts only while enableNavmesh
 * and isMove are set: within 3 units of the point it picks the next one through setNextPosition.
 * RandomNavSphere adds a random vector inside a sphere of radius dist to origin and snaps the
 * result to the nearest NavMesh point within dist.
 */
using UnityEngine;

public class WanderingAI : MonoBehaviour
{

    public float wanderRadius = 50f;

    public bool enableNavmesh = false;

    NavMeshAgent agent;
    Animator _ani;
    float timer;

    public bool isMove = true;

    public bool isOccupied;

    Vector3 newPos;


    // Use this for initialization
    void Start()
    {
        _ani = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        isOccupied = false;
        isMove = true;
        _ani.SetFloat("motion", 1);
        // Start samples with area mask 3, while OnEnable and setNextPosition use -1, which allows
        // all areas.
        newPos = RandomNavSphere(transform.position, wanderRadius, 3);
        agent.SetDestination(newPos);
    }


    /// <summary>
    /// On first activation Unity runs OnEnable before Start, so the point chosen here is replaced
    /// by Start's point.
    /// </summary>
    void OnEnable()
    {
        isMove = true;
        agent = GetComponent<NavMeshAgent>();
        _ani = GetComponent<Animator>();
        _ani.SetFloat("motion", 1);
        newPos = RandomNavSphere(transform.position, wanderRadius, -1);
        agent.SetDestination(newPos);
    }
    // Update is called once per frame
    void Update()
    {
        if (!enableNavmesh)
        {
            return;
        }
        else
        {
            if (!isMove)
            {
                return;
            }
            if (Vector3.Distance(transform.position, newPos) < 3f)
            {

                // isMove is cleared and then set again inside setNextPosition during the same
                // call.
                isMove = false;
                setNextPosition();
            }
        }
    }


    public Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        Vector3 randDirection = Random.insideUnitSphere * dist;

        randDirection += origin;

        NavMeshHit navHit;

        // The search radius equals dist: with wanderRadius 50, a candidate up to 50 units out is
        // snapped to NavMesh within another 50 units.
        NavMesh.SamplePosition(randDirection, out navHit, dist, layermask);

        return navHit.position;
    }


    void setNextPosition()
    {
        newPos = RandomNavSphere(transform.position, wanderRadius, -1);
        agent.SetDestination(newPos);
        isMove = true;
    }



}
