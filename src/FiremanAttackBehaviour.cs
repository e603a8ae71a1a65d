/*
 * An empty animator state behaviour that adds nothing beyond the StateMachineBehaviour defaults.
 */
using UnityEngine;

public class FiremanAttackBehaviour : StateMachineBehaviour
{
}
