/*
 * Animation event handlers: one shows the dust effect and plays the boom sound at this object's
 * position, the other only hides the effect.
 */
using UnityEngine;

namespace Assets.Scripts.Enemy.Bosses.panda.AnimatorEvents
{
    public class DustEffectEvents : MonoBehaviour
    {
        public GameObject DustEffect;
        public AudioClip BoomSound;

        public void dust_effect_activate()
        {
            DustEffect.SetActive(true);
            global::Utils.Sound.PlayClipAt(BoomSound, gameObject.transform.position);
        }

        public void dust_effect_deactivate()
        {
            DustEffect.SetActive(false);
        }
    }
}
