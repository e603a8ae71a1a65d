/*
 * The player's weapon inventory: it keeps weapon GameObjects in WeaponList, tracks the current one
 * and mirrors each change of current weapon to the weapon bar. A weapon counts as loaded when its
 * ammo is infinite or its Charge is above zero; cycling, selecting by type or index, and counting
 * all work on that loaded subset. Weapons are matched by GameObject name when added or cycled, and
 * by WeaponType when ammo is added or a type is selected. Awake must run before Current is first
 * set, since the setter writes to the bar it finds.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;
using System;
using System.Linq;
using Assets.Scripts;

namespace PlayerItems
{
    public class ItemsList : MonoBehaviour
    {
        public ItemsList()
        {
            // Initial capacity of 6; the list can still grow beyond it.
            WeaponList = new List<GameObject>(6);
        }

        //Список текущего оружия
        public List<GameObject> WeaponList { get; set; }

        private weaponbar weaponbar;
        private GameObject _current;

        private void Awake()
        {
            weaponbar = FindObjectOfType<weaponbar>();
        }

        //Добавление оружия
        public void Add(GameObject weapon)
        {
            // SingleOrDefault throws if two entries share a name. This method adds only when no
            // match exists, so it never creates such a duplicate itself.
            var weapObj = WeaponList.SingleOrDefault(c => c.name == weapon.name);
            //Если объект найден заполняем патроны
            if (weapObj)
            {
                // The incoming object only donates its Charge and is not stored.
                weapObj.GetComponent<BaseWeapon>().AddCharge(weapon.GetComponent<BaseWeapon>().Charge);
            }
            else
            {
                //Если не найден то добавляем его
                weapon.GetComponent<BaseWeapon>().SetTransform(transform);
                // The weapon was bound to this component's transform first, so its shots originate
                // from this object.
                WeaponList.Add(weapon);
                // An empty finite weapon is stored but not selected.
                if (weapon.GetComponent<BaseWeapon>().Charge > 0 || weapon.GetComponent<BaseWeapon>().IsInfiniteBullets)
                {
                    Current = weapon;
                }
            }
        }

        //Текущий обьект оружия
        public GameObject Current
        {
            get { return _current; }
            set
            {
                _current = value;
                // An object without a BaseWeapon still becomes current, but the bar is not
                // updated.
                var current = _current.GetComponent<BaseWeapon>();
                if (current != null)
                {
                    weaponbar.SetCurrentWeapon(current.CurrentType);
                    if (!current.IsInfiniteBullets)
                    {
                        weaponbar.SetBullets(_current.GetComponent<BaseWeapon>().Charge);
                    }
                    else
                    {
                        weaponbar.SetBulletsToInfinity();
                    }
                }
            }
        }

        //Текущий скрипт оружия
        public BaseWeapon CurrentWeapon
        {
            // Throws if no current weapon has been set yet.
            get { return Current.GetComponent<BaseWeapon>(); }
        }

        List<GameObject> GetWeaponList(bool onlyActive)
        {
            // When onlyActive is false this returns the live list itself, not a copy.
            if (!onlyActive) return WeaponList;
            var items = new List<GameObject>();
            for (int i = 0; i < WeaponList.Count; i++)
            {
                GameObject weapon = WeaponList[i];
                if (weapon.GetComponent<BaseWeapon>().IsInfiniteBullets || weapon.GetComponent<BaseWeapon>().Charge > 0)
                {
                    items.Add(weapon);
                }
            }
            return items;
        }

        //Переход к следующему оружию
        public void NextCurrent()
        {
            // Example: with loaded [A, B, C] and current B, C is selected; with current C the loop
            // ends and wraps to A.
            var weaponList = GetWeaponList(true);
            bool found = false;
            for (int i = 0; i < weaponList.Count; i++)
            {
                // Matching uses names. If the current weapon is not in the list, the loop falls
                // through and wraps to the start. With an empty list the current weapon stays.
                if (weaponList[i].name == _current.name)
                {
                    found = true;
                    continue;
                }

                if (found)
                {
                    Debug.Log(_current.name);
                    Current = weaponList[i];
                    return;
                }
            }
            Debug.Log(_current.name);
            if (weaponList.Count > 0) Current = weaponList[0];
        }

        //Переход к предущему оружию
        public void PrevCurrent()
        {
            // Mirror of NextCurrent walking backward: current B selects A, and current A wraps to
            // C.
            var weaponList = GetWeaponList(true);
            bool found = false;
            for (int i = weaponList.Count - 1; i >= 0; i--)
            {
                if (weaponList[i].name == _current.name)
                {
                    found = true;
                    continue;
                }

                if (found)
                {
                    Debug.Log(_current.name);
                    Current = weaponList[i];
                    return;
                }
            }
            Debug.Log(_current.name);
            // Cycling back wraps to the last loaded weapon, if there is one.
            if (weaponList.Count > 0) Current = weaponList[weaponList.Count - 1];
        }

        public void Add(WeaponType weaponType, int ammoCount)
        {
            // The current weapon is stopped before any switch, so ongoing effects such as the
            // flamethrower's end.
            _current.GetComponent<BaseWeapon>().StopShooting();
            for (int i = 0; i < WeaponList.Count; i++)
            {
                GameObject weapon = WeaponList[i];
                // Every weapon of the type gets the ammo, and the last match ends up current; if
                // none matches, only the stop happens.
                if (weapon.GetComponent<BaseWeapon>().CurrentType == weaponType)
                {
                    var weap = weapon.GetComponent<BaseWeapon>();
                    weap.AddCharge(ammoCount);
                    Current = weapon;
                    // Written after the Current setter's own bar update, so this charge is what
                    // stays shown, even for an infinite weapon.
                    weaponbar.SetBullets(weap.Charge);
                }
            }
        }

        internal void SetCurrent(WeaponType weaponType)
        {
            // Only loaded weapons are considered, so selecting an empty type leaves the current
            // weapon unchanged; with several loaded weapons of one type, the last wins.
            var weaponList = GetWeaponList(true);
            for (int i = 0; i < weaponList.Count; i++)
            {
                GameObject weapon = weaponList[i];
                var weap = weapon.GetComponent<BaseWeapon>();
                if (weap.CurrentType == weaponType)
                {
                    if (weap.Charge > 0 || weap.IsInfiniteBullets)
                    {
                        Current = weapon;
                    }
                }
            }
        }

        internal int CountNotEmpty
        {
            get { return GetWeaponList(true).Count; }
        }

        /// <summary>
        /// Returns the index within the loaded subset, matched by reference. Throws
        /// InvalidOperationException when the current weapon is not in that subset.
        /// </summary>
        public int GetActiveIndex()
        {
            var weaponList = GetWeaponList(true);
            for (int i = 0; i < weaponList.Count; i++)
            {
                if (_current.Equals(weaponList[i]))
                {
                    return i;
                }
            }

            throw new InvalidOperationException("Not found any active weapon");
        }

        /// <summary>
        /// Out-of-range indices are ignored. The index is turned into a type and passed to
        /// SetCurrent, so with two loaded weapons of one type the last of that type is chosen,
        /// whichever index was given.
        /// </summary>
        public void SetCurrentIndex(int idx)
        {
            var weaponList = GetWeaponList(true);

            if (idx >= weaponList.Count || idx < 0)
            {
                return;
            }
            var weaponType = weaponList[idx].GetComponent<BaseWeapon>().CurrentType;

            SetCurrent(weaponType);
        }
    }
}
