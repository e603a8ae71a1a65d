/*
 * Dialog step holding a clip that Controller plays one second into the step.
 */
using UnityEngine;

namespace Dialogs.Resources.Actions
{
    public class PlaySoundAction : Dialogs.Resources.Actions.TweenAction
    {
        public AudioClip AudioClip;
    }
}
