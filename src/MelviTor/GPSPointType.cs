/*
 * An enum that tells whether a map point marks a mission or the player.
 */
namespace MelviTor
{
    public enum GPSPointType
    {
        Mission,
        Player
    }
}
