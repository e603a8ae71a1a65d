/*
 * Dialog step that replaces the portrait sprite of the chosen person.
 */
using Assets.Scripts.Dialogs.Resources;
using UnityEngine;

namespace Dialogs.Resources.Actions
{
    public class SetImageAction : TweenAction
    {
        public PersonType Person;
        public Sprite Image;
    }
}
