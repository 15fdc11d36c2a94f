namespace MelviTor.TrafficSystem
{
    // WagonDriver steps through these with "+= 1", so the order is the order of the ride.
    public enum PlayerWagonStatus
    {
        Idle,
        inWagon,
        Sit,
        OutWagon,
        SetIDle
    }

    public enum VehicleStatus
    {
        Player,
        EmptyOn,
        EmptyOff
    }
}
