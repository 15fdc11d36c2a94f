/*
 * Tracks the horse's health and mirrors it on GameManager's horse health bar, which 100 health
 * fills completely.
 */
using UnityEngine;

namespace MelviTor
{
    public class HorseController : SpeedMeter
    {
        public Transform spawn;
        public float Health = 100f;

        public void Damage(int damage)
        {
            Health -= damage;
            GameManager.instance.HorseHealth.fillAmount = Health / 100f;
        }
    }
}
