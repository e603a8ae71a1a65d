/*
 * Animator state behaviour whose enter and update callbacks are empty; only leaving the state does
 * any work.
 */
using UnityEngine;

public class ActivateFists : StateMachineBehaviour
{
    public ActivateFists()
    {
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clears an Attack trigger set while in this state so it cannot start the attack again.
        animator.ResetTrigger("Attack");
    }
}
