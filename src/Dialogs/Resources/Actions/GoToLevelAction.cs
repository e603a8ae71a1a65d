/*
 * Dialog step that names the level the loading screen should open.
 */
namespace Dialogs.Resources.Actions
{
    public class GoToLevelAction : TweenAction
    {
        public string LevelId;
    }
}
