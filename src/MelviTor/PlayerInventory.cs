using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ControlFreak2;


namespace MelviTor
{
public class PlayerInventory : MonoBehaviour {
    public bool Visible;
    /// <summary>
    /// Each slot's Position equals its index in its list, so code elsewhere indexes these lists by
    /// item.Position to reach that same slot.
    /// </summary>
    public List<TPSA_InventoryItem> Items = new List<TPSA_InventoryItem>();
    public List<TPSA_InventoryItem> Weapons = new List<TPSA_InventoryItem>();
    /// <summary>
    /// The item grid always holds ItemsPerLine × NumberOfLines slots, which is 15 by default. The
    /// weapon grid is further capped by the weapon count.
    /// </summary>
    public int ItemsPerLine = 5;
    public int NumberOfLines = 3;
    public bool IsMovingItem;
	public PlayerController PController;
	public Texture LockedTexture;
	public Texture SlotTexture;
	public Texture SlotTMoveTexture;
    public GameObject ItemsList;
    public GameObject WeaponsList;
    public GameObject SlotPrefab;
    public GameObject SelectedSlotPrefab;
    public GameObject LeftUpPanel;
    public GameObject LeftDownPanel;
    public GameObject RightUpPanel;
    public Text ItemDescriptionName;
    public Text ItemDescription;
    public RawImage ItemDescriptionImage;
    public AudioClip SelectAudio;
    /// <summary>
    /// The source slot of a pending move. It is set by SetMovingItem and cleared by MoveItem.
    /// </summary>
    public TPSA_InventoryItem movingItem;
	
	/// <summary>
	/// Layout cursor in local UI units. It is shared by both generators, and each generator resets
	/// it before laying out its own grid.
	/// </summary>
	int x = 9;
	int y = -10;

    private Transform selectedTransform;

    /// <summary>
    /// GenerateWeapons reads PController.PWController.Weapons, so PController must already be
    /// assigned when Start runs.
    /// </summary>
    void Start () 
	{	    	
		movingItem = null;
		GenerateItems();
        GenerateWeapons();
	    // Cached after GenerateItems has reparented SelectedSlotPrefab under ItemsList.
	    selectedTransform = SelectedSlotPrefab.transform;
	}

    private void ActivatePanels(bool yes)
    {
        LeftUpPanel.SetActive(yes);
        LeftDownPanel.SetActive(yes);
        RightUpPanel.SetActive(yes);
    }
	
	// Update is called once per frame
	void Update () 
	{
		if(CF2Input.GetKeyDown(KeyCode.I))
		{
			if(Visible)
				Visible = false;
			else
				Visible = true;
		}

        // While hidden, control is set back to true on every frame, not only at the moment of
        // closing.
        if (Visible == false)
        {
            // LeftUpPanel's active state stands in for all three panels, so SetActive is only
            // called when the state actually needs to change.
            if (LeftUpPanel.activeSelf == true)
            {
                ActivatePanels(false);
            }
            PController.CanControll = true;
            PController.PCamera.CanControll = true;
            return;
        }
        else
        {
            if (LeftUpPanel.activeSelf == false)
            {
                ActivatePanels(true);
            }
            PController.CanControll = false;
            PController.PCamera.CanControll = false;
        }

        // Slots are only redrawn while the inventory is visible.
        UpdateItemslist();
        UpdateWeapons();
	}

    /// <summary>
    /// The slot background follows a priority: locked shows LockedTexture; otherwise a slot being
    /// moved shows SlotTMoveTexture, and all other slots show SlotTexture.
    /// </summary>
    private void UpdateItemslist()
    {
        foreach (TPSA_InventoryItem item in Items)
        {
            if (item.Active == false)
            {
                if (item.SlotItem.activeSelf)
                {
                    item.SlotItem.SetActive(false);
                }
            }
            else
            {
                if (item.SlotItem.activeSelf == false)
                {
                    item.SlotItem.SetActive(true);
                }
            }

            if(item.Locked)
            {
                item.SlotImage.texture = LockedTexture;
            }
            else
            {
                item.SlotImage.texture = SlotTexture;
                if (item.isMoving)
                {
                    item.SlotImage.texture = SlotTMoveTexture;
                }
            }            

            //lets set the item images
            if (item.Id > 0 && item.InventoryImage != null && item.InventoryImageObj != null)
            {
                item.InventoryImageObj.enabled = true;
                item.InventoryImageObj.texture = item.InventoryImage;
                // Empty hides the icon and clears the count text even though Id and image stay
                // set. This happens, for example, when UseItem takes a stack down to 0.
                if (item.Empty == true)
                {
                    item.InventoryImageObj.enabled = false;
                    item.ItemQtd.text = string.Empty;
                }
            }
            else if (item.InventoryImageObj != null)
            {
                item.InventoryImageObj.enabled = false;
            }           
        }
    }

    /// <summary>
    /// Applies the same visibility, background and icon rules as UpdateItemslist to the weapon
    /// slots.
    /// </summary>
    private void UpdateWeapons()
    {
        foreach (TPSA_InventoryItem item in Weapons)
        {
            if (item.Active == false)
            {
                if (item.SlotItem.activeSelf)
                {
                    item.SlotItem.SetActive(false);
                }
            }
            else
            {
                if (item.SlotItem.activeSelf == false)
                {
                    item.SlotItem.SetActive(true);
                }
            }

            if (item.Locked)
            {
                item.SlotImage.texture = LockedTexture;
            }
            else
            {
                item.SlotImage.texture = SlotTexture;
                if (item.isMoving)
                {
                    item.SlotImage.texture = SlotTMoveTexture;
                }
            }

            //lets set the item images
            if (item.Id > 0 && item.InventoryImage != null && item.InventoryImageObj != null)
            {
                item.InventoryImageObj.enabled = true;
                item.InventoryImageObj.texture = item.InventoryImage;

                if (item.Empty == true)
                {
                    item.InventoryImageObj.enabled = false;
                    item.ItemQtd.text = string.Empty;
                }
            }
            else if (item.InventoryImageObj != null)
            {
                item.InventoryImageObj.enabled = false;
            }
        }
    }

    /// <summary>
    /// Reparents the shared selection highlight under the given slot's transform.
    /// </summary>
    public void SetSelectedTransformParent(Transform parent)
    {
        selectedTransform.SetParent(parent);
    }

    /// <summary>
    /// Only records the source; nothing moves until MoveItem is called with a target.
    /// </summary>
    public void SetMovingItem(TPSA_InventoryItem item)
    {
        IsMovingItem = true;
        movingItem = item;
    }

    /// <summary>
    /// Swaps the displayed contents of the source and target slots by first copying the target's
    /// fields into locals. Both slots end with isMoving false. A target equal to the source leaves
    /// its data unchanged.
    /// </summary>
    public void MoveItem(TPSA_InventoryItem target)
    {
        // Does nothing if no source was recorded.
        if ((IsMovingItem == false) || (movingItem == null))
        {
            return;
        }

        // The source index is read before any field is overwritten.
        int Position = movingItem.Position;
        //lets create a temporary slot to store target item info
        string Name = target.Name;
        string Description = target.Description;
        TObject.Type Type = target.Type;
		Texture Image = target.InventoryImage;      
        int Id = target.Id;
        int Qtd = target.Qtd;        
        bool Empty = target.Empty;
		

        // The moving item's type picks the list, and the target's Position indexes that same list.
        // For example, source 2 onto target 7 means Items[7] gets the source's data and Items[2]
        // gets the old contents of slot 7.
        if (movingItem.Type != TObject.Type.Weapon)
        {
            //the target item gets the moving itens info
            Items[target.Position].Name = movingItem.Name;
            Items[target.Position].Description = movingItem.Description;
            Items[target.Position].Type = movingItem.Type;
            Items[target.Position].InventoryImage = movingItem.InventoryImage;
            Items[target.Position].Id = movingItem.Id;
            Items[target.Position].Qtd = movingItem.Qtd;
            Items[target.Position].Empty = movingItem.Empty;
            // Locked is not swapped; it stays with the slot.
            Items[target.Position].isMoving = false;
            //now the source slot will get the temporary info variable
            Items[Position].Name = Name;
            Items[Position].Description = Description;
            Items[Position].Type = Type;
            Items[Position].InventoryImage = Image;
            Items[Position].Id = Id;
            Items[Position].Qtd = Qtd;
            Items[Position].Empty = Empty;
            Items[Position].isMoving = false;
        }
        else
        {
            //the target item gets the moving itens info
            Weapons[target.Position].Name = movingItem.Name;
            Weapons[target.Position].Description = movingItem.Description;
            Weapons[target.Position].Type = movingItem.Type;
            Weapons[target.Position].InventoryImage = movingItem.InventoryImage;
            Weapons[target.Position].Id = movingItem.Id;
            Weapons[target.Position].Qtd = movingItem.Qtd;
            Weapons[target.Position].Empty = movingItem.Empty;
            Weapons[target.Position].isMoving = false;
            //now the source slot will get the temporary info variable
            Weapons[Position].Name = Name;
            Weapons[Position].Description = Description;
            Weapons[Position].Type = Type;
            Weapons[Position].InventoryImage = Image;
            Weapons[Position].Id = Id;
            Weapons[Position].Qtd = Qtd;
            Weapons[Position].Empty = Empty;
            Weapons[Position].isMoving = false;
        }

        // Clearing both fields means the next move needs a fresh SetMovingItem.
        movingItem = null;
        IsMovingItem = false;
    }

    /// <summary>
    /// Lays out slots in rows 92 units apart horizontally and 70 units apart vertically, starting
    /// at (9, -10). With 5 per line, slot 5 wraps to the second row at (9, -80). The list is
    /// replaced, not appended to.
    /// </summary>
    private void GenerateItems()
	{
        Items = new List<TPSA_InventoryItem>();

        int c = 0;		
		x = 9;
		y = -10;
        for (int iL = 0; iL < NumberOfLines; iL++)
		{
            // Each row holds ItemsPerLine slots and wraps after its last one.
            for (int i = 0; i < ItemsPerLine; i++)
            {
                GameObject slotObj = GameObject.Instantiate(SlotPrefab) as GameObject;
                slotObj.transform.SetParent(ItemsList.transform);
                slotObj.GetComponent<RectTransform>().localPosition = new Vector3(x, y, 0);

                // New slots start locked, active and empty, with Position equal to their list
                // index.
                TPSA_InventoryItem item = slotObj.AddComponent(typeof(TPSA_InventoryItem)) as TPSA_InventoryItem;

                item.Name = "Item";
                item.Locked = true;
                item.Active = true;
                item.Empty = true;
                item.Position = c;
                item.SlotItem = slotObj;
                // Children are read by order: child 0 is the background RawImage, child 1 is the
                // icon RawImage and child 2 is the quantity Text.
                RawImage slotRawImg = slotObj.transform.GetChild(0).GetComponent<RawImage>();
                item.SlotImage = slotRawImg;
                slotRawImg = slotObj.transform.GetChild(1).GetComponent<RawImage>();
                item.InventoryImageObj = slotRawImg;
                Text txt = slotObj.transform.GetChild(2).GetComponent<Text>();
                txt.text = string.Empty;
                item.ItemQtd = txt;
                item.Inventory = this;
                item.x = x;
                item.y = y;

                Items.Add(item);

                x = x + 92;
                if(i == ItemsPerLine - 1)
                {
                    x = 9;
                    y = y - 70;
                }

                c++;
            }
        }

        //sets the moving item transform as child of the item list    
        SelectedSlotPrefab.transform.SetParent(ItemsList.transform);      
    }	

	/// <summary>
	/// Uses the same layout as GenerateItems but creates one slot per weapon, up to the grid size.
	/// For example, 7 weapons with 5 per line give a full first row and 2 slots in the second row.
	/// </summary>
	private void GenerateWeapons()
	{
        Weapons = new List<TPSA_InventoryItem>();
		
		int c = 0;		
		x = 9;
		y = -10;
        // Reads the weapon count from the player's weapon controller.
        int numberOfItems = PController.PWController.Weapons.Length;
        for (int iL = 0; iL < NumberOfLines; iL++)
		{
            // Slot creation stops once c reaches the weapon count, so 4 weapons give 4 slots.
            if(c >= numberOfItems)
            {
                break;
            }

            for (int i = 0; i < ItemsPerLine; i++)
            {
                // Stops mid-row once every weapon has a slot.
                if (c >= numberOfItems)
                {
                    break;
                }

                GameObject slotObj = GameObject.Instantiate(SlotPrefab) as GameObject;
                slotObj.transform.SetParent(WeaponsList.transform);
                slotObj.GetComponent<RectTransform>().localPosition = new Vector3(x, y, 0);

                TPSA_InventoryItem item = slotObj.AddComponent(typeof(TPSA_InventoryItem)) as TPSA_InventoryItem;

                item.Name = "Item";
                item.Locked = true;
                item.Active = true;
                item.Empty = true;
                item.Position = c;
                item.SlotItem = slotObj;
                RawImage slotRawImg = slotObj.transform.GetChild(0).GetComponent<RawImage>();
                item.SlotImage = slotRawImg;
                slotRawImg = slotObj.transform.GetChild(1).GetComponent<RawImage>();
                item.InventoryImageObj = slotRawImg;
                Text txt = slotObj.transform.GetChild(2).GetComponent<Text>();
                txt.text = string.Empty;
                item.ItemQtd = txt;
                item.Inventory = this;
                item.x = x;
                item.y = y;

                Weapons.Add(item);

                x = x + 92;
                if (i == ItemsPerLine - 1)
                {
                    x = 9;
                    y = y - 70;
                }

                c++;                               
            }
        }
    }

	/// <summary>
	/// First looks for a non-empty slot matching name, id and type, and either adds to its count or
	/// replaces it. For example, 3 plus qtd 2 gives 5, while sumQtd false gives 2. Otherwise it
	/// fills and unlocks the first active empty slot. When every active slot is full, nothing is
	/// stored.
	/// </summary>
	public void AddItem(string name, int id, TObject.Type type, string descr, int qtd, Texture img, bool sumQtd = true)
	{
		bool itemAdded = false;

        foreach (TPSA_InventoryItem item in Items)
        {
            if ((item.Name == name)
                && item.Id == id
				&& item.Type == type
				&& item.Empty == false)
            {
				itemAdded = true;

                if (sumQtd == true)
                {
                    item.Qtd += qtd;
                }
                else
                {
                    item.Qtd = qtd;
                }

                item.ItemQtd.text = item.Qtd.ToString();
                break;
            }
        }
        
		if (itemAdded == false)
		{
			foreach (TPSA_InventoryItem item in Items)
			{
				if (item.Active == true && item.Empty == true)
				{
					// Items[item.Position] is the same slot as item because Position equals its
					// index.
					Items[item.Position].Locked = false;
					Items[item.Position].Empty = false;			
					Items[item.Position].Name = name;
					Items[item.Position].Id = id;
					Items[item.Position].Type = type;
					Items[item.Position].Description = descr;
					Items[item.Position].Qtd = qtd;					
					Items[item.Position].InventoryImage = img;
					Items[item.Position].ItemQtd.text = qtd.ToString();
					break;
				}				
			}
        }
    }

    /// <summary>
    /// Changes the first slot matching name, id and type, whether or not it is empty. A qtdLeft of
    /// 0 or more sets the count; the default of -1 takes one away. For example, a count of 1 drops
    /// to 0, which marks the slot Empty while leaving its name, id and type set.
    /// </summary>
    public void UseItem(string name, int id, TObject.Type type, int qtdLeft = -1)
    {
        foreach (TPSA_InventoryItem item in Items)
        {
            if ((item.Name == name)
                && item.Id == id
                && item.Type == type)
            {               
                if (qtdLeft > -1)
                {
                    item.Qtd = qtdLeft;
                }
                else
                { 
				    item.Qtd -= 1;
                }

				item.ItemQtd.text = item.Qtd.ToString();
				if(item.Qtd <= 0)
				{
					item.Empty = true;
				}
                break;
            }
        }
    }

    /// <summary>
    /// Adds nothing if a non-empty slot already holds this id. Otherwise it fills the first active
    /// empty slot, and an empty name falls back to the name from the weapon controller's config.
    /// </summary>
    public void AddWeapon(int id, string description, Texture texture, string name = "")
    {
        bool itemAdded = false;

        foreach (TPSA_InventoryItem item in Weapons)
        {
            if (item.Id == id && item.Empty == false)
            {
                itemAdded = true;
                break;
            }
        }

        if (itemAdded == false)
        {
            foreach (TPSA_InventoryItem item in Weapons)
            {
                if (item.Active == true && item.Empty == true)
                {
                    WeaponConfig weapon = PController.PWController.GetWeaponById(id);
                    Weapons[item.Position].Locked = false;
                    Weapons[item.Position].Empty = false;
                    if (name.Length > 0)
                        Weapons[item.Position].Name = name;
                    else
                        Weapons[item.Position].Name = weapon.Name;
                    Weapons[item.Position].Id = id;
                    Weapons[item.Position].Type = TObject.Type.Weapon;
                    Weapons[item.Position].Description = description;                    
                    Weapons[item.Position].InventoryImage = texture;
                    // Weapon slots show no quantity.
                    Weapons[item.Position].ItemQtd.text = string.Empty;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Refuses to drop the weapon that is currently selected. Otherwise it asks the weapon
    /// controller to drop it and marks the slot empty; the slot keeps its other data.
    /// </summary>
    public void DropWeapon(int id)
    {
        foreach (TPSA_InventoryItem item in Weapons)
        {
            if (item.Id == id
                && item.Empty == false)
            {
                if (PController.PWController.CurrentSelectedWeapon != null)
                {
                    if (PController.PWController.CurrentSelectedWeapon.WeaponId == item.Id)
                    {
                        return;
                    }
                }
                PController.PWController.DropWeapon(item.Id);
                item.Empty = true;
                break;
            }
        }
    }

    /// <summary>
    /// Indexes the list directly, so a pos outside the list's range throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public TPSA_InventoryItem GetIInventorytemByPosition(int pos, bool weapon = false)
    {
        if (weapon == false)
        {
            if (Items[pos] != null)
            {
                return Items[pos];
            }
            else
                return null;
        }
        else
        {
            if (Weapons[pos] != null)
            {
                return Weapons[pos];
            }
            else
                return null;
        }        
    }

    /// <summary>
    /// Returns the first item slot of the given type, empty or not. An id greater than 0 must also
    /// match, while an id of 0 matches any id. Returns null when nothing matches.
    /// </summary>
    public TPSA_InventoryItem GetIInventoryItemByType(TObject.Type type, int id = 0)
    {
        int itemsNumber = Items.Count;

        if(itemsNumber > 0)
        {
            for(int i = 0; i < itemsNumber; i++)
            {
                if(id > 0)
                {
                    if(Items[i].Type == type
                        && Items[i].Id == id)
                    {
                        return Items[i];
                    }
                }
                else if (Items[i].Type == type)
                {
                    return Items[i];
                }
            }
        }

        return null;
    }
}
}
