/*
 * Tracks which keys the player holds: PickupKey marks the Keys entry with the matching KeyId as
 * held and adds qtd to its count.
 */
using UnityEngine;

namespace MelviTor
{
public class PlayerKeysController : MonoBehaviour {

    public KeyConfig[] Keys;

    public KeyConfig PickupKey(int qtd, int id)
    {
        // With no matching id, a new KeyConfig that is not in Keys is returned.
        KeyConfig ret = new KeyConfig();
        foreach (KeyConfig key in Keys)
        {
            if(key.KeyId == id)
            {
                key.HasKey = true;
                key.Quantity += qtd;

                ret = key;
                break;
            }
        }

        return ret;
    }
}
}
