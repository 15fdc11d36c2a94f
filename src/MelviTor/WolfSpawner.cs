/*
 * Instantiates one prefab at spawnpos, with a random rotation on all axes, when the game state
 * allows. Update accumulates time and calls Spawn once neathertime is reached. The first wait is
 * 10 to 49 s and each later one 120 to 479 s, because integer Random.Range excludes its maximum.
 */
namespace MelviTor
{
    using System;
    using UnityEngine;

    public class WolfSpawner : MonoBehaviour
    {
        public static WolfSpawner instance;
        public float SpawnFrequency;
        public GameObject prefabs;
        public float SpawnSphereSize;
        private int rnd;
        public Transform spawnpos;
        public float timer;
        public float neathertime;
        private bool HaveWeaponsOpen;

        private void Awake()
        {
            instance = this;
            this.neathertime = UnityEngine.Random.Range(10, 50);
        }

        private void Spawn()
        {
            // The new delay is drawn before the checks, so a blocked spawn still waits a full new
            // delay.
            this.neathertime = UnityEngine.Random.Range(120, 480);
            if (!GameManager.OnDeadPlayer && !MineManager.instance.InMine && (!GameManager.OnCity && this.HaveWeaponsOpen))
            {
                if (!GameManager.OnIntoBuilding && (!GameManager.InMine && GameManager.OnPlayerFall))
                {
                    UnityEngine.Object.Instantiate(this.prefabs, this.spawnpos.position, UnityEngine.Random.rotation);
                }
            }
        }

        private void Start()
        {
            // Read once here, so a weapon unlocked later has no effect on this component.
            this.HaveWeaponsOpen = WeaponManager.instance.OpenWeapons[1];
        }

        private void Update()
        {
            this.timer += Time.deltaTime;
            if (this.timer >= this.neathertime)
            {
                this.Spawn();
                this.timer = 0f;
            }
        }
    }
}
