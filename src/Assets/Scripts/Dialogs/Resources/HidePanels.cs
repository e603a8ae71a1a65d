/*
 * Marker dialog step with no fields; Controller turns it into a panel-hide tween.
 */
namespace Assets.Scripts.Dialogs.Resources
{
    public class HidePanels : global::Dialogs.Resources.Actions.TweenAction
    {
        
    }
}
