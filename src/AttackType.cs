/*
 * Copies AttackTypeValue into the assigned Animator's AttackType parameter once, at Start.
 */
using UnityEngine;

public class AttackType : MonoBehaviour
{
    public Animator Animator;
    public int AttackTypeValue;

    // Use this for initialization
    void Start()
    {
        Animator.SetInteger("AttackType", AttackTypeValue);
    }
}
