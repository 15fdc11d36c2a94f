using UnityEngine;

namespace MelviTor.TrafficSystem
{
    /// <summary>
    /// Holds the player's camera and the vehicle camera.
    /// </summary>
    public class TransportManager : MonoBehaviour
    {
        public static TransportManager manager;
        public PlayerCamera playerCamera;
        public VehicleCamera vehicleCamera;

        private void Awake()
        {
            manager = this;
        }
    }
}
