/*
 * A two-value enum that chooses between adding grenades and adding ammo.
 */
namespace MelviTor
{
    public enum AmmoAdd
    {
        Grenade,
        Ammo
    }
}
