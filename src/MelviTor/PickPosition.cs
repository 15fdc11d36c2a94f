using System;

namespace MelviTor
{
    /// <summary>
    /// Member names build the animator bools PickDown, PickMiddle and PickUp.
    /// </summary>
    [Serializable]
    public class PickPosition
    {
        public enum Position
        {
            Down,
            Middle,
            Up
        }
    }
}
