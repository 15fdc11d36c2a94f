using UnityEngine;

namespace MelviTor
{
    /// <summary>
    /// A fighter's gun: while shooting, fires every FireRate seconds a ray from the fighter toward its
    /// target, reaching ShootDistance; the target is hurt only when the ray meets it.
    /// </summary>
    public class EnemyShoot : MonoBehaviour
    {
        public AI BaseAI;
        public bool shooting;
        public float FireRate = 0.5f;
        public int Damage = 5;
        private float nextShot;

        private void Update()
        {
            GameObject target = BaseAI.target;
            if (!shooting || target == null || Time.time < nextShot)
            {
                return;
            }
            nextShot = Time.time + FireRate;
            Vector3 from = BaseAI.transform.position;
            RaycastHit hit;
            if (!Physics.Raycast(from + Vector3.up, target.transform.position - from, out hit, BaseAI.ShootDistance) || hit.collider.gameObject != target)
            {
                return;
            }
            PlayerController player = target.GetComponent<PlayerController>();
            HorseController horse = target.GetComponent<HorseController>();
            if (player != null)
            {
                player.ApplyDamage(Damage, 1f, (target.transform.position - from).normalized, target.transform.position, from, true, BaseAI.name);
            }
            else if (horse != null)
            {
                horse.Damage(Damage);
            }
        }
    }
}
