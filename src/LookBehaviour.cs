/*
 * Drives the Animator's head-look IK toward a target transform while look is set. A target comes
 * from an NPC entering the trigger, which on a coin flip also starts talking, or from
 * LookTowardsPlayer. Leaving the trigger clears the look and the target.
 */
using UnityEngine;
public class LookBehaviour : MonoBehaviour
{
    public bool look;
    public Transform target;
    private Animator animator;
    int randomlook;
    // Start is called before the first frame update
    void Start()
    {
        animator = this.GetComponent<Animator>();
    }

    private void OnAnimatorIK(int layer)
    {
        if (look)
        {
            // Half weight with the point 2 units above the target's pivot; target must be set
            // whenever look is true.
            animator.SetLookAtWeight(0.5f);
            animator.SetLookAtPosition(target.position + new Vector3(0, 2, 0));
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("NPC"))
        {
            // Range(0, 2) returns 0 or 1, so talking starts half the time, while the target is
            // stored either way.
            randomlook = Random.Range(0, 2);
            if (randomlook == 1)
            {
                look = true;
                if (GetComponent<HallMonitorBehaviour>())
                {
                    GetComponent<HallMonitorBehaviour>().Talk();
                }
                else if (GetComponent<AnimalBehaviour>()) {
                    GetComponent<AnimalBehaviour>().Talk();
                    if (other.gameObject.GetComponent<AnimalBehaviour>())
                    {
                        other.gameObject.GetComponent<AnimalBehaviour>().Talk();
                    }
                }
                
            }
            target = other.gameObject.transform;
        }
    }
    public void LookTowardsPlayer() {
            look = true;
        // Assumes an AnimalBehaviour is on this object and only makes non-bullies talk.
        if (!GetComponent<AnimalBehaviour>().isBully)
        {
            GetComponent<AnimalBehaviour>().Talk();
        }

        target = GameObject.FindWithTag("Player").transform;
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            look = false;
            target = null;

        }
        if (other.gameObject.CompareTag("NPC"))
        {
            look = false;
            target = null;

        }
    }
    public void Throw()
    {

    }
}
