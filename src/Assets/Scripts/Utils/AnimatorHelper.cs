/*
 * Extension that tells whether an Animator declares a parameter, by scanning its parameters for an
 * exact, case-sensitive name match.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class AnimatorHelper
    {
        public static bool ContainsParam(this Animator animator, string paramName)
        {
            foreach (var param in animator.parameters)
            {
                if (param.name == paramName)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
