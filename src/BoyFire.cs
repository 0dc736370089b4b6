/*
 * Walks an NPC toward Target with the "motion" float at 1. The first time it comes within 2 units,
 * it opens the tutorial dialog about the kitchen fire, sets the animation idle and clears active.
 * setFalse closes that dialog 3 seconds later.
 */
using UnityEngine;

public class BoyFire : MonoBehaviour {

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
                // The call is made by string name, so renaming setFalse breaks it. The dialog
                // closes after 3 seconds even though it is opened with a 5 second duration.
                Invoke("setFalse", 3);
                SingletonForScripts<TutorialManager>.Instance.DialogBox(true, "There is fire in the kitchen", 5f);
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
    void setFalse()
    {
        SingletonForScripts<TutorialManager>.Instance.DialogBox(false, "There is fire in the kitchen", 5f);
    }
}
