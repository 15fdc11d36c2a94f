using System.Collections.Generic;
using UnityEngine;

namespace MelviTor
{
    /// <summary>
    /// Keeps the fighters, their guard points and grenade timers, and brings parked fighters back.
    /// </summary>
    public class AIManager : MonoBehaviour
    {
        public static AIManager instance;
        public List<AI> _allAI = new List<AI>();
        public List<GameObject> DeactiveAI = new List<GameObject>();
        public List<AIPos> posAI = new List<AIPos>();
        public int GrenadeCount;
        public float MinGrenadeTime = 10f;
        public float MaxGrenadeTime = 30f;

        private void Awake()
        {
            instance = this;
        }

        public void GetAIPos(AI ai)
        {
            foreach (AIPos pos in posAI)
            {
                if (!pos.busy)
                {
                    pos.busy = true;
                    ai.pos = pos;
                    return;
                }
            }
        }

        public void SetGrenadeTime(AI ai)
        {
            ai.GetGreanade(Random.Range(MinGrenadeTime, MaxGrenadeTime));
        }

        /// <summary>
        /// Fighters parked beyond 150 units come back once the player is nearer again.
        /// </summary>
        private void Update()
        {
            Vector3 player = GameManager.instance.player.transform.position;
            foreach (GameObject ai in DeactiveAI.ToArray())
            {
                if (Vector3.Distance(player, ai.transform.position) < 150f)
                {
                    DeactiveAI.Remove(ai);
                    ai.SetActive(true);
                }
            }
        }
    }
}
