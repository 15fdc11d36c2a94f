using UnityEngine;
using UnityEngine.UI;

namespace MelviTor
{
    /// <summary>
    /// One shop entry; its Buy and Set buttons hand on to the item.
    /// </summary>
    public class ShopItemUI : MonoBehaviour
    {
        public Text Name;
        public Text PriceText;
        public Image img;
        public GameObject SetBtn;
        public GameObject BuyBtn;
        public Item _item;

        public void Buy()
        {
            _item.Buy();
        }

        public void Set()
        {
            _item.Set();
        }
    }
}
