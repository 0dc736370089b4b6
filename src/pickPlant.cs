/*
 * Sets the pickplantstill trigger each time its animator state is exited.
 */
using UnityEngine;

public class pickPlant : StateMachineBehaviour
{
     override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetTrigger("pickplantstill");
        
    }

      
}
