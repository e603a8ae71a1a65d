/*
 * Updates the weapon panel: the picture chosen by weapon, and the rounds text as a number or the
 * infinity sign.
 */
using PlayerItems;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    // The weapon panel: the current weapon's picture (WeaponImages in WeaponType order) and its
    // rounds left.
    public class weaponbar : MonoBehaviour
    {
        public Image CurrentWeaponImage;
        public Sprite[] WeaponImages;
        public Text BulletsText;

        private const string INFINITY = "\u221E";

        public void SetCurrentWeapon(WeaponType weaponType)
        {
            // A weapon past the end of WeaponImages keeps the previous picture; with 5 sprites,
            // Shootgun (5) changes nothing.
            if ((int)weaponType < WeaponImages.Length)
            {
                CurrentWeaponImage.sprite = WeaponImages[(int)weaponType];
            }
        }

        public void SetBullets(int bullets)
        {
            BulletsText.text = bullets.ToString();
        }

        public void SetBulletsToInfinity()
        {
            BulletsText.text = INFINITY;
        }
    }
}
