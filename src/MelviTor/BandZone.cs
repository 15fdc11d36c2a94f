/*
 * Spawns one fighter at each aispawn point plus a treasure when the zone wakes, and spawns both
 * again neartimer seconds after the treasure is gone. Entering the trigger makes Savepos the
 * player's save point; leaving resets it to the current mission checkpoint.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelviTor {
    public class BandZone : MonoBehaviour {
        public List<GameObject> _allAI;
        public GameObject aiPrefab;
        public GameObject treasureobj;
        public GameObject treasurespawn;
        public GameObject treasure;
        public Transform[] aispawn;

        public Transform Savepos;
        public float timer;
        public float neartimer;
        public bool first;

        void Awake() {
            Spawn();
        }

        void Update() {
            // Unity's null check treats a destroyed treasure as null. With neartimer 30, for
            // example, a new band appears 30 seconds after the treasure goes.
            if (treasure == null) {
                timer += Time.deltaTime;
                if (timer >= neartimer) {
                    timer = 0;
                    Spawn();
                }
            }
        }

        /// <summary>
        /// This method does not remove fighters from earlier calls, so each respawn adds a full
        /// band.
        /// </summary>
        private void Spawn() {
            //-------
            //--ai--
            //-------
            for (int i = 0; i < aispawn.Length; i++) {

                Instantiate(aiPrefab, aispawn[i].position, Quaternion.identity);
            }

            //---------------
            //--TreassureS--
            //---------------
            treasure = Instantiate(treasureobj, treasurespawn.transform.position, Quaternion.identity) as GameObject;
        }

        void OnTriggerEnter(Collider other) {
            if (other.tag == "Player") {
                SaveManager.LastPosPlayer = Savepos.position;
            }
        }
        void OnTriggerExit(Collider other) {
            if (other.tag == "Player") {
                SaveManager.LastPosPlayer = MissionManager.instance._mission[MissionManager.instance.missionID].Checkpoint[MissionManager.instance.CheckPoint].position;
            }
        }
    }
}
