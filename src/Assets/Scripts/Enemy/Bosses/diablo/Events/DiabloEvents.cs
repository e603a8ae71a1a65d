/*
 * Passes the animation clip's hit event to the JumpToHeroPlugin on this object or a parent, which
 * deals the landing damage.
 */
using Assets.Scripts.Enemy.Bosses.diablo.Plugins;
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses.diablo.Events
{
    public class DiabloEvents : MonoBehaviour
    {
     

         private void hit()
         {
             GetComponentInParent<JumpToHeroPlugin>().Hit();
         }
    }
}
