/*
 * Two person values, Person1 and Person2, for dialog resources.
 */
namespace Assets.Scripts.Dialogs.Resources
{
    public enum PersonType
    {
        Person1,
        Person2
    }
}
