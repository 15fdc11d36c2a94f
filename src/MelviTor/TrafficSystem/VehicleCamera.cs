using System.Collections.Generic;
using UnityEngine;

namespace MelviTor.TrafficSystem
{
    /// <summary>
    /// Follows target at distance behind it, height above it, looking down at Angle.
    /// </summary>
    public class VehicleCamera : MonoBehaviour
    {
        public List<Transform> cameraSwitchView;
        public float distance;
        public float height;
        public float Angle;
        public Transform target;

        private void LateUpdate()
        {
            if (target != null)
            {
                Quaternion turn = Quaternion.Euler(Angle, target.eulerAngles.y, 0f);
                transform.rotation = turn;
                transform.position = target.position + Vector3.up * height - turn * Vector3.forward * distance;
            }
        }
    }
}
