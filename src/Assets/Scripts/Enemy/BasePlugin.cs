/*
 * Abstract base for timed enemy plugins. Execute throws unless a subclass overrides it.
 */
using System;
using Assets.Scripts.Base;

namespace Assets.Scripts.Enemy
{
    public abstract class BasePlugin : TimerAction
    {
        public bool InAction = false;

        /// <summary>
        /// These enable and disable hooks are empty, so subclasses can override them and safely
        /// call the base versions.
        /// </summary>
        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual void Execute()
        {
            throw new NotImplementedException("Method must be overrided");
        }
    }
}
