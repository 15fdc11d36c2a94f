using System;
using UnityEngine;

namespace MelviTor
{
    [Serializable]
    public class BulletType
    {
        public enum Type
        {
            NoWeapon,
            Gun,
            Grenade,
            RocketLauncher,
            Pick
        }
    }

    [Serializable]
    public class WeaponConfig
    {
        public string Name;
        public int WeaponId;
        public BulletType.Type BulletType;
        public int BulletsLeft;
        public int MaxBullets;
        public int BulletBoxCount;
        public float ShootTimeout;
        public bool UseScope;
        public Texture WeaponGUI;
        public AudioClip ReloadSound;
        public GameObject MuzzleFlashPosition;
        public Transform LeftHandIK;
        public GameObject Model;
        public int Damage;
        // Thrown for a grenade.
        public GameObject Projectile;
    }

    /// <summary>
    /// The player's weapons: selection, shots, reloads and melee hits.
    /// </summary>
    public class WeaponController : MonoBehaviour
    {
        public WeaponConfig[] Weapons;
        public WeaponConfig CurrentSelectedWeapon;
        public bool ActivateScope;
        public bool IsGrenade;
        public IKHand lefthand;
        public float MinimumDistance = 0.5f;
        public float MeleeReach = 2f;
        private PlayerController player;

        private void Awake()
        {
            player = GetComponent<PlayerController>();
        }

        /// <summary>
        /// True while something stands closer than MinimumDistance in front of the player.
        /// </summary>
        public bool ReachMinimumDistance
        {
            get
            {
                RaycastHit hit;
                return Physics.Raycast(transform.position + Vector3.up, transform.forward, out hit, MinimumDistance);
            }
        }

        public WeaponConfig GetWeaponById(int id)
        {
            foreach (WeaponConfig weapon in Weapons)
            {
                if (weapon.WeaponId == id)
                {
                    return weapon;
                }
            }
            return null;
        }

        public void PickUpWeapon(int id)
        {
            Select(GetWeaponById(id));
        }

        public void DeactivateAllWeapons()
        {
            Select(null);
        }

        /// <summary>
        /// Shows only the selected weapon's model and keeps the selection in step everywhere it is read.
        /// </summary>
        private void Select(WeaponConfig selected)
        {
            foreach (WeaponConfig weapon in Weapons)
            {
                if (weapon.Model != null)
                {
                    weapon.Model.SetActive(weapon == selected);
                }
            }
            int id = selected == null ? 0 : selected.WeaponId;
            CurrentSelectedWeapon = selected;
            player.WeaponId = id;
            player.IsPickAxe = selected != null && selected.BulletType == BulletType.Type.Pick;
            IsGrenade = selected != null && selected.BulletType == BulletType.Type.Grenade;
            // A thrown weapon leaves nowWeapon at 0: the player's grenade branch (Fire2 holds it, Fire1
            // throws) takes it, not the firing branch.
            WeaponManager.instance.nowWeapon = IsGrenade ? 0 : id;
            lefthand.nowweaponid = id;
            lefthand.targer = selected == null ? null : selected.LeftHandIK;
        }

        /// <summary>
        /// The weapon is no longer the player's.
        /// </summary>
        public void DropWeapon(int id)
        {
            WeaponManager.instance.OpenWeapons[id] = false;
            if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.WeaponId == id)
            {
                DeactivateAllWeapons();
            }
        }

        /// <summary>
        /// Fires one round: a grenade is thrown with the predicted velocity, a gun's ray hurts the enemy in
        /// line with the aim. An empty weapon does nothing.
        /// </summary>
        public void WhileShooting()
        {
            WeaponConfig weapon = CurrentSelectedWeapon;
            if (weapon == null || weapon.BulletsLeft <= 0)
            {
                return;
            }
            weapon.BulletsLeft--;
            Vector3 start = player.PCamera.LookAt.position;
            if (weapon.BulletType == BulletType.Type.Grenade)
            {
                GameObject grenade = (GameObject)Instantiate(weapon.Projectile, start, Quaternion.identity);
                grenade.GetComponent<Rigidbody>().velocity = player.GetStartingVelocity();
                return;
            }
            RaycastHit hit;
            if (Physics.Raycast(start, player.PCamera.AimTarget.position - start, out hit, float.MaxValue))
            {
                Hurt(hit.collider.gameObject, weapon.Damage);
            }
        }

        /// <summary>
        /// Takes one box into the magazine.
        /// </summary>
        public void WhileReloading()
        {
            if (CurrentSelectedWeapon != null && CurrentSelectedWeapon.BulletBoxCount > 0)
            {
                CurrentSelectedWeapon.BulletBoxCount--;
                CurrentSelectedWeapon.BulletsLeft = CurrentSelectedWeapon.MaxBullets;
            }
        }

        public void MeleeAttack(GameObject gm, RaycastHit hit)
        {
            Hurt(gm, CurrentSelectedWeapon == null ? 1 : CurrentSelectedWeapon.Damage);
        }

        /// <summary>
        /// The pick hurts what stands within MeleeReach in front of the player.
        /// </summary>
        public void PickAxeAction()
        {
            RaycastHit hit;
            if (CurrentSelectedWeapon != null && Physics.Raycast(transform.position + Vector3.up, transform.forward, out hit, MeleeReach))
            {
                Hurt(hit.collider.gameObject, CurrentSelectedWeapon.Damage);
            }
        }

        private static void Hurt(GameObject target, int damage)
        {
            EnemyHealth enemy = target.GetComponent<EnemyHealth>();
            if (enemy != null)
            {
                enemy.TakeDamage(damage);
            }
        }
    }
}
