/*
 * Publishes the last-awakened instance through instance. It holds the missions, each an array of
 * checkpoint transforms, along with the missionID and CheckPoint numbers.
 */
using System;
using UnityEngine;

namespace MelviTor
{
    public class MissionManager : MonoBehaviour
    {
        public static MissionManager instance;
        public Mission[] _mission;
        public int missionID;
        public int CheckPoint;

        [Serializable]
        public class Mission
        {
            public Transform[] Checkpoint;
        }

        private void Awake()
        {
            instance = this;
        }
    }
}
