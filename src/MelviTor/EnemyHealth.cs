/*
 * Counts down an enemy's hit points and deactivates its object, without destroying it, once they
 * reach zero or below.
 */
using UnityEngine;

namespace MelviTor
{
    public class EnemyHealth : MonoBehaviour
    {
        public int Health = 100;

        // At zero the fighter dies.
        public void TakeDamage(int damage)
        {
            Health -= damage;
            if (Health <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
