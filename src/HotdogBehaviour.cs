using UnityEngine;
using Enemy.Patrol;

public class HotDogBehaviour : StateMachineBehaviour
{


    // OnStateEnter is called before OnStateEnter is called on any state inside this state machine
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
	}

    // OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Attacks only if the layer's current state is named "runnig"; the string must match the
        // animator state name exactly.
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).IsName("runnig"))
        {
            animator.GetComponentInParent<HotDogEventList>().Attack("attack");
        }
    }
}
