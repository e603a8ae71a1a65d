/*
 * Receives an animation event and makes the Amplifier on the same object spawn its bullet.
 */
using Enemy.Bosses.diablo.Things;
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses.diablo.Events
{
    public class AmplifierEvents : MonoBehaviour
    {
        
        private void hit()
        {
            GetComponent<Amplifier>().Shoot();
        }
    }
}
