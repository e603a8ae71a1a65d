/*
 * Zenject ITickable whose Tick has an empty body, so each tick changes nothing.
 */
using Zenject;

namespace Assets.Scripts.Statistic
{
    public class StageTimer : ITickable
    {
        public void Tick()
        {
        }
    }
}
