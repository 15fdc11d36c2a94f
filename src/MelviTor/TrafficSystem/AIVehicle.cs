/*
 * A vehicle script whose vehicleStatus starts as EmptyOff.
 */
using UnityEngine;

namespace MelviTor.TrafficSystem
{
    public class AIVehicle : MonoBehaviour
    {
        public VehicleStatus vehicleStatus = VehicleStatus.EmptyOff;
    }
}
