/*
 * AttackFrom turns and shows the arrow and sets hideAt. Update hides it once that time passes, so
 * each new hit restarts the countdown.
 */
using UnityEngine;

namespace MelviTor
{
    /// <summary>
    /// HUD arrow turned toward where a hit came from, shown for ShowTime seconds.
    /// </summary>
    public class DamageIndicator : MonoBehaviour
    {
        public Transform Indicator;
        public float ShowTime = 1f;
        private float hideAt;

        public void AttackFrom(Vector3 position)
        {
            // The angle is measured in this object's frame: a hit from straight right is local
            // (1,0,0), Atan2 gives 90°, and the arrow turns -90° about z.
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Indicator.localRotation = Quaternion.Euler(0f, 0f, -Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg);
            Indicator.gameObject.SetActive(true);
            hideAt = Time.time + ShowTime;
        }

        private void Update()
        {
            if (Indicator.gameObject.activeSelf && Time.time >= hideAt)
            {
                Indicator.gameObject.SetActive(false);
            }
        }
    }
}
