/*
 * Copies IsInverted into the animator's "isInvert" bool once at Start; later changes to the field
 * have no effect.
 */
using UnityEngine;

namespace Assets.Scripts.Things.Press
{
    [RequireComponent(typeof(Animator))]
    public class Inverting : MonoBehaviour
    {
        public Animator Animator;
        public bool IsInverted;

        void Start()
        {
            Animator.SetBool("isInvert", IsInverted);
        }
    }
}
