// Stand-in for Zenject's [Inject] attribute, ITickable (the type src/ implements) and ZenjectException (working injection).
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
    }

    public interface ITickable
    {
        void Tick();
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }
}
