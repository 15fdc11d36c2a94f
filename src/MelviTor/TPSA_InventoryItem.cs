/*
 * Holds an item's data and its slot's UI. OnClick makes moving an item a two-click action, and the
 * inventory's IsMovingItem decides which click this one is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MelviTor
{
    /// <summary>
    /// One inventory slot. A click picks the slot to move; the next click moves it to the clicked slot.
    /// </summary>
    public class TPSA_InventoryItem : MonoBehaviour
    {
        public string Name;
        public string Description;
        public TObject.Type Type;
        public Texture InventoryImage;
        public int Id;
        public int Qtd;
        public bool Locked;
        public bool Active;
        public bool Empty;
        public bool isMoving;
        public int Position;
        public GameObject SlotItem;
        public RawImage SlotImage;
        public RawImage InventoryImageObj;
        public Text ItemQtd;
        public PlayerInventory Inventory;
        public int x;
        public int y;

        public void OnClick()
        {
            // A pending move makes this slot the destination. The inventory does the move, and the
            // description panel is left as it was.
            if (Inventory.IsMovingItem)
            {
                Inventory.MoveItem(this);
                return;
            }
            // Otherwise this slot starts a move: it is flagged, passed to the inventory and shown
            // in the description panel.
            isMoving = true;
            Inventory.SetMovingItem(this);
            Inventory.SetSelectedTransformParent(transform);
            Inventory.ItemDescriptionName.text = Name;
            Inventory.ItemDescription.text = Description;
            Inventory.ItemDescriptionImage.texture = InventoryImage;
        }
    }
}
