/*
 * Keeps the weak-point flag and passes every write of IsActive on to the assigned
 * DestroyExplosion, so WeakpointArea must be set before the property is written; reading just
 * returns the stored flag.
 */
using DG.Tweening;
using Things.Effects;
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses.hellboss
{
    /// <summary>
    ///  Класс для управления состоянием зоны уязвимости.
    /// </summary>
    public class WeakPointActivity : MonoBehaviour
    {
        private bool _isActive;
        public DestroyExplosion WeakpointArea;
        public bool IsActive
        {
            get { return _isActive; }

            set
            {
                _isActive = value;
                WeakpointArea.SetActiveWeakpoint(value);
            }
        }
    }
}
