/*
 * Publishes the last-awakened instance globally, together with its InMine flag.
 */
using UnityEngine;

namespace MelviTor
{
    public class MineManager : MonoBehaviour
    {
        public static MineManager instance;
        public bool InMine;

        private void Awake()
        {
            instance = this;
        }
    }
}
