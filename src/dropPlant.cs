/*
 * Sets the normal trigger as soon as its animator state is entered, and leaving the state does
 * nothing.
 */
using UnityEngine;

public class dropPlant : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {animator.SetTrigger("normal");
        
    }
      override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
       
        
        
    }

       
}
