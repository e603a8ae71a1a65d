/*
 * On the hero's trigger contact, applies the bonus by Type to the hero's components or on-screen
 * counters, plays its sound and hides itself; Respawn shows it again.
 */
using Assets.Scripts.Interfaces;
using Player;
using PlayerItems;
using UnityEngine;
using Utils;

namespace Bonuses
{
    // A pick-up: the hero touching it gets health, rounds for a weapon, grenades or molotovs, and
    // it is gone until a respawn brings it back. CheckpointIdx ties it to a checkpoint.
    public class BonusScript : MonoBehaviour
    {
        public enum BonusType
        {
            Health,
            Weapon,
            Grenade,
            Molotov
        }

        public BonusType Type;
        public WeaponType Weapon;
        public int Count;
        public AudioClip PickUpSound;
        public int CheckpointIdx;

        private void OnTriggerEnter2D(Collider2D col)
        {
            // Only the object tagged Player takes the bonus; anything else passes through and
            // leaves it in place.
            if (!col.gameObject.CompareTag("Player"))
            {
                return;
            }

            var hero = col.gameObject.GetComponent<HeroController>();
            switch (Type)
            {
                case BonusType.Health:
                    hero.GetComponent<IHealthAdding>().AddHealth(Count);
                    break;
                case BonusType.Weapon:
                    hero.GetComponent<ItemsList>().Add(Weapon, Count);
                    break;
                case BonusType.Grenade:
                    // The counter on screen is looked up each time and set to the new total, so
                    // with 2 grenades left and Count 3 it shows 5.
                    hero.GrenadesLeft += Count;
                    FindObjectOfType<GrenadeCounter>().SetGrenadesLeft(hero.GrenadesLeft);
                    break;
                case BonusType.Molotov:
                    hero.MolotovLeft += Count;
                    FindObjectOfType<MolotovCounter>().SetMolotovLeft(hero.MolotovLeft);
                    break;
            }

            // The sound comes from a temporary object at the bonus's position, so it keeps playing
            // after the bonus is hidden.
            PickUpSound.PlayClipAt(transform.position, true);
            // Deactivating rather than destroying keeps the object in the scene, so Respawn can
            // bring it back.
            gameObject.SetActive(false);
        }

        public void Respawn()
        {
            gameObject.SetActive(true);
        }
    }
}
