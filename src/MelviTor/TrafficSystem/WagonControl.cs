/*
 * A SpeedMeter subclass for wagons that adds no members of its own.
 */
namespace MelviTor.TrafficSystem
{
    public class WagonControl : SpeedMeter
    {
    }
}
