/*
 * A ScriptableObject asset that holds the list of items offered in the shop.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelviTor
{
    public class GameSettings : ScriptableObject
    {
        public List<Item> ShopItem = new List<Item>();
    }
}
