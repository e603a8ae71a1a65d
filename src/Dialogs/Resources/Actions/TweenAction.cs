/*
 * Base component for dialog steps; DelayText is a shared timing value that defaults to one second.
 */
using UnityEngine;

namespace Dialogs.Resources.Actions
{
    public abstract class TweenAction : MonoBehaviour
    {
        public float DelayText = 1.0f;
    }
}
