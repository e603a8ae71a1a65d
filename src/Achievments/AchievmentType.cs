/*
 * Names the three achievements that Achievment.Complete records.
 */
namespace Achievments
{
    public enum AchievmentType
    {
        FlyWithoutDead,
        Secret2,
        BlowUp10Cars
    }
}
