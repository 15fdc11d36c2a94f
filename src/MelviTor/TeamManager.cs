/*
 * Publishes the last-awakened instance as current and keeps two lists of game objects by side.
 * BadBoy begins empty, and GoodBoy receives only the player at start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelviTor
{
    public class TeamManager : MonoBehaviour
    {
        public static TeamManager current;
        public List<GameObject> GoodBoy = new List<GameObject>();
        public List<GameObject> BadBoy = new List<GameObject>();

        private void Awake()
        {
            current = this;
        }

        // The player is on the good side.
        private void Start()
        {
            GoodBoy.Add(GameManager.instance.player);
        }
    }
}
