/*
 * Base class for objects that can be activated, deactivated and reset. The base versions only log,
 * and Reset also clears the Completed flag.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy
{
    public class ActivatingObject : MonoBehaviour
    {
        public bool Completed = false;

        public virtual void Activate()
        {
            Debug.Log(name + " activated respawn point");
        }

        public virtual void Deactivate()
        {
        }

        public virtual void Reset()
        {
            Completed = false;
            Debug.Log(name + " reset respawn point");
        }
    }
}
