/*
 * Each call looks up the player's weapon controller through GameManager and edits the WeaponConfig
 * entries it returns. OpenWeapons, indexed by weapon id, marks which weapons are owned.
 */
using UnityEngine;

namespace MelviTor
{
    /// <summary>
    /// Weapons owned by id, the selected id and the bandages; ammo goes to the player's weapons.
    /// </summary>
    public class WeaponManager : MonoBehaviour
    {
        public static WeaponManager instance;
        public bool[] OpenWeapons;
        public int nowWeapon;
        public int bandagecount;

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// This is read on every call and never cached.
        /// </summary>
        private WeaponController Controller
        {
            get { return GameManager.instance._PlayerController.PWController; }
        }

        public void AddAmmo(int id, int count)
        {
            // count is added exactly as given; AddFullAmmo is the method that sets BulletsLeft to
            // MaxBullets.
            Controller.GetWeaponById(id).BulletsLeft += count;
        }

        public void AddFullAmmo()
        {
            foreach (WeaponConfig weapon in Controller.Weapons)
            {
                // Ids index OpenWeapons directly, so each listed id must be below its length.
                // Weapons that are not owned keep their bullets.
                if (OpenWeapons[weapon.WeaponId])
                {
                    weapon.BulletsLeft = weapon.MaxBullets;
                }
            }
        }

        public void AddOneAmmoBox(string weaponName)
        {
            foreach (WeaponConfig weapon in Controller.Weapons)
            {
                // Every weapon with exactly this name gets one more box; if nothing matches,
                // nothing changes.
                if (weapon.Name == weaponName)
                {
                    weapon.BulletBoxCount++;
                }
            }
        }

        public void AddMolotov(int count)
        {
            foreach (WeaponConfig weapon in Controller.Weapons)
            {
                if (weapon.Name == "Molotov")
                {
                    weapon.BulletsLeft += count;
                }
            }
        }

        public void OpenWeapon(int id)
        {
            OpenWeapons[id] = true;
        }

        public void BuyWeapon(int id, string name)
        {
            // The weapon is marked open before the controller picks it up.
            OpenWeapon(id);
            Controller.PickUpWeapon(id);
        }
    }
}
