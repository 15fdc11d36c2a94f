/*
 * A serializable record of a key id, whether it is held, and the quantity.
 */
using System;

namespace MelviTor
{
    [Serializable]
    public class KeyConfig
    {
        public int KeyId;
        public bool HasKey;
        public int Quantity;
    }
}
