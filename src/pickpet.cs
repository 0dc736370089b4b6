/*
 * Sets the petstill trigger each time its animator state is exited.
 */
using UnityEngine;

public class pickpet : StateMachineBehaviour
{
     override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetTrigger("petstill");
        
    }
}
