/*
 * Holds a wagon's sit and fall points and its driving flag. Camera views, distance, height and
 * angle are grouped in a serializable CameraViewSetting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelviTor.TrafficSystem
{
    public class WagonComponents : MonoBehaviour
    {
        public Transform sitPoint;
        public Transform PlayerFall;
        public bool driving;
        public CameraViewSetting cameraViewSetting;

        [Serializable]
        public class CameraViewSetting
        {
            public List<Transform> cameraViews;
            public float distance;
            public float height;
            public float Angle;
        }
    }
}
