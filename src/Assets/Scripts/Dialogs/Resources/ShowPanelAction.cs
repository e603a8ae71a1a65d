/*
 * Dialog step that slides the speech panel to the side chosen by Person.
 */
using UnityEngine;

namespace Assets.Scripts.Dialogs.Resources
{
    public class ShowPanelAction : global::Dialogs.Resources.Actions.TweenAction
    {
        public PersonType Person;
    }
}
