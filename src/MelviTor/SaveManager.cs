using UnityEngine;

namespace MelviTor
{
    public static class SaveManager
    {
        // Where the player comes back.
        public static Vector3 LastPosPlayer;
    }
}
