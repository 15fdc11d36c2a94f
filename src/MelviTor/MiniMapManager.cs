/*
 * Publishes the last-awakened instance through instance. The map plane transform is carried inside
 * a serializable MapUI group.
 */
using System;
using UnityEngine;

namespace MelviTor
{
    public class MiniMapManager : MonoBehaviour
    {
        public static MiniMapManager instance;
        public MapUI mapUI;

        [Serializable]
        public class MapUI
        {
            public Transform mapPlane;
        }

        private void Awake()
        {
            instance = this;
        }
    }
}
