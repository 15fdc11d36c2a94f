/*
 * Runs an in-world shop. Entering the trigger shows a prompt, and holding E inside it opens the
 * shop panel and camera, moves the player to a stand point and hides the HUD. UpdateList rebuilds
 * the weapon, ammo and hat entries from the GameSettings ShopItem list each time the shop opens,
 * after every purchase and after a hat change. Item describes one shop entry; its bought state is
 * read from MelviTorSave by name. Buy takes money from GameManager and passes the purchase to
 * WeaponManager or the hat setter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelviTor.Tools.SaveSystem;
using MelviTor.Tools;

namespace MelviTor
{
/// <summary>
/// A shop entry. Its _shopManager reference is filled in by UpdateList when the entry's UI is
/// built, and Buy and Set rely on it.
/// </summary>
[System.Serializable]
public class Item
{
    public string name;
    public string WeaponName;
    public GameObject root;
    public string _ItemType;
    public int Id;
    public int Price;
    public Sprite sptr;
    [HideInInspector]
    public ShopManager _shopManager;
    /// <summary>
    /// Persisted under the entry's name, so any entries sharing a name share this flag.
    /// </summary>
    public bool Open
    {
          set { MelviTorSave.SetBool(name, value); }
          get { return MelviTorSave.GetBool(name); }     
    }
    /// <summary>
    /// Reads the flag stored under WeaponName, which is the Open flag of the entry whose name
    /// equals WeaponName. Buying that weapon therefore makes its ammo appear in the list.
    /// </summary>
    public bool AmmoAcces
    {
        get { return MelviTorSave.GetBool(WeaponName); }
    }
    
    //PayCoin
    public void Buy()
    {
        if (GameManager.instance.Money >= Price)
        {
            GameManager.instance.Money -= Price;
            Open = true;

            _shopManager.SellerAnimator.SetTrigger("Get");
            switch (_ItemType)
            {
                case "Ammo":
                    // Bandage only raises bandagecount. Any other ammo name adds one ammo box, and
                    // Molotov additionally calls AddMolotov(1).
                    if(WeaponName != "Bandage")
                    WeaponManager.instance.AddOneAmmoBox(WeaponName);

                    if (WeaponName == "Bandage")
                        WeaponManager.instance.bandagecount++;
                        if (WeaponName == "Molotov")
                    {
                        Debug.Log("345");
                        WeaponManager.instance.AddMolotov(1);
                    }
                        break;
                case "Weapon":
                    Open = true;
                    WeaponManager.instance.BuyWeapon(Id, name);
                    break;
                case "Hats":
                    Open = true;
                    _shopManager.SetHat(Id);
                    break;
                default:
                    break;
            }
        }else
        {
            ShopManager.instance.notenoughmoney();
        }

        ShopManager.instance.UpdateList();
    }
    /// <summary>
    /// Only hats have a Set action; other types do nothing.
    /// </summary>
    public void Set()
    {
        switch (_ItemType)
        {
            case "Hats":
                _shopManager.SetHat(Id);
                break;
           default:
           break;
        }
    }
}
public class ShopManager : MonoBehaviour
{
    public GameObject ShopPanel;
    public GameObject Camera;
    public GameObject Camera2;
    public GameObject PlayerHats;
    public GameObject PlayerStandIdle;
    public GameObject CylinderObj;

    public Transform playerPos;
    public Text MoneyText;
    /// <summary>
    /// True while the shop panel is open.
    /// </summary>
    bool Open;
    public static ShopManager instance;
    public GameSettings _GameSettingsDB;
    public Hats Player;
    public Hats PlayerClone;
    public Animator SellerAnimator;

    public List<Item> ItemWeapons;
    public List<Item> ItemAmmo;
    public List<Item> ItemHats;
    public List<GameObject> ItemWeaponsUI;
    public List<GameObject> ItemAmmoUI;
    public List<GameObject> ItemHatsUI;
    public Transform WeaponsRoot;
    public Transform AmmoRoot;
    public Transform HatsRoot;
    public GameObject Item;
    public GameObject BackBtn;
    public GameObject notenoughmoneyObj;
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Destroys the previous UI entries and clears all six lists before rebuilding from the
    /// settings. Weapons are listed only while unbought. Ammo is listed once its weapon is bought,
    /// and Bandage and Molotov are always listed. Hats are always listed: unbought ones with a
    /// price and Buy, bought ones with Set instead.
    /// </summary>
    public void UpdateList()
    {
        MoneyText.text = "$ "+GameManager.instance.Money.ToString();
        MelviTorTools.DestroyManyObject(ItemWeaponsUI);
        ItemWeapons.Clear();
        ItemWeaponsUI.Clear();
        MelviTorTools.DestroyManyObject(ItemAmmoUI);
        ItemAmmo.Clear();
        ItemAmmoUI.Clear();
        MelviTorTools.DestroyManyObject(ItemHatsUI);
        ItemHats.Clear();
        ItemHatsUI.Clear();

        foreach (Item item in _GameSettingsDB.ShopItem)
        {
            switch (item._ItemType)
            {
                case "Weapon":
                    ItemWeapons.Add(item);
                    if (!item.Open)
                    {
                        GameObject it = Instantiate(Item) as GameObject;
                        it.transform.SetParent(WeaponsRoot, false);
                        item._shopManager = this;
                            ItemWeaponsUI.Add(it);
                        ShopItemUI ui = it.GetComponent<ShopItemUI>();
                        ui.Name.text = item.name;
                        ui.img.sprite = item.sptr;
                        ui.PriceText.text = "$"+item.Price.ToString();
                        ui.SetBtn.SetActive(false);
                        ui.BuyBtn.SetActive(true);
                        ui._item = item;
                    }
                    break;
                case "Ammo":
                    ItemAmmo.Add(item);
                    if (item.AmmoAcces || item.WeaponName == "Bandage" || item.WeaponName == "Molotov")
                    {
                        GameObject it = Instantiate(Item) as GameObject;
                        it.transform.SetParent(AmmoRoot, false);
                        item._shopManager = this;
                    ItemAmmoUI.Add(it);
                        ShopItemUI ui = it.GetComponent<ShopItemUI>();
                        ui.Name.text = item.name;
                        ui.img.sprite = item.sptr;

                            ui.PriceText.text = "$"+item.Price.ToString();
                        ui.SetBtn.SetActive(false);
                        ui.BuyBtn.SetActive(true);
                        ui._item = item;
                    }
                    break;
                case "Hats":
                    ItemHats.Add(item);
                    if (!item.Open)
                    {
                        GameObject it = Instantiate(Item) as GameObject;
                        it.transform.SetParent(HatsRoot, false);
                        ItemHatsUI.Add(it);
                        item._shopManager = this;
                        ShopItemUI ui = it.GetComponent<ShopItemUI>();
                        ui.Name.text = item.name;
                        ui.img.sprite = item.sptr;
                            ui.PriceText.text = "$"+item.Price.ToString();
                            ui.SetBtn.SetActive(false);
                        ui.BuyBtn.SetActive(true);
                        ui._item = item;
                    }
                    else
                    {
                        GameObject it = Instantiate(Item) as GameObject;
                        it.transform.SetParent(HatsRoot, false);
                            ItemHatsUI.Add(it);
                        item._shopManager = this;
                        ShopItemUI ui = it.GetComponent<ShopItemUI>();
                        ui.Name.text = item.name;
                        ui.img.sprite = item.sptr;
                            ui.PriceText.gameObject.SetActive(false);
                        // Set is switched on only for hats other than the one saved under HatsID.
                        // For that hat the button keeps the prefab's state.
                        if (MelviTorSave.GetInt("HatsID") != item.Id)
                        {
                            ui.SetBtn.SetActive(true);
                        }                      
                        ui.BuyBtn.SetActive(false);
                        ui._item = item;
                    }
                    break;
                default:
                    break;
            }
        }
    }
    void Start()
    {        
        // Cached here; SetHat fetches it again if it is still null.
        Player = GameManager.instance._PlayerController.hats;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            NotifierManager.instance.SetNotifier("Use");
        }
    }

    /// <summary>
    /// Open is cleared at the start of each stay step, so the !Open check below passes on every
    /// step that E is held.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            if (Open)
            {
                Open = !Open;
            }
            if (ControlFreak2.CF2Input.GetKey(KeyCode.E))
            {
                if (!Open)
                {
                    OpenShop();
                }
            }
        }
    }

    /// <summary>
    /// Moves the player to playerPos and disables shop action and HUD through GameManager.
    /// CloseShop restores both.
    /// </summary>
    void OpenShop()
    {
        CylinderObj.SetActive(false);
        PlayerStandIdle.SetActive(true);
        BackBtn.SetActive(true);
        UpdateList();
        Open = true;
          ShopPanel.SetActive(true);
          Camera.SetActive(true);
        GameManager.instance.player.transform.position = playerPos.position;
        GameManager.instance.ShopAction(false);
        GameManager.instance.EnableHud(false);
        
    }
    /// <summary>
    /// Swaps from the main shop camera to the hat camera and hat preview; ClooseHats swaps back.
    /// </summary>
    public void OpenHats()
    {
        CylinderObj.SetActive(false);
        PlayerStandIdle.SetActive(false);
        Camera.SetActive(false);
        Camera2.SetActive(true);
        PlayerHats.SetActive(true);
    }
    public void ClooseHats()
    {
        PlayerStandIdle.SetActive(true);
        Camera.SetActive(true);
        Camera2.SetActive(false);
        PlayerHats.SetActive(false);
    }

    /// <summary>
    /// Turns off both shop cameras and the hat view so closing works from either view.
    /// </summary>
    public void CloseShop()
    {
        PlayerStandIdle.SetActive(false);
        CylinderObj.SetActive(true);
        notenoughmoneyObj.SetActive(false);
        BackBtn.SetActive(false);
        Open = false;

            ShopPanel.SetActive(false);
            Camera.SetActive(false);
            Camera2.SetActive(false);
            PlayerHats.SetActive(false);
        GameManager.instance.ShopAction(true);
        GameManager.instance.EnableHud(true);
    }

    /// <summary>
    /// Applies the hat to both the player and the preview clone, then rebuilds the list so the Set
    /// buttons follow.
    /// </summary>
    public void SetHat(int id)
    {
        if (Player == null)
        {
            Player = GameManager.instance._PlayerController.hats;
        }
        Player.SetHats(id);
        PlayerClone.SetHats(id);
        UpdateList();
    }

    public void notenoughmoney()
    {
        StartCoroutine(notenoughmoneyAnim());
    }

    /// <summary>
    /// Shows the message for 5 seconds. Each call starts its own coroutine, so an earlier one can
    /// hide the message while a later one is still running.
    /// </summary>
    IEnumerator notenoughmoneyAnim()
    {
        notenoughmoneyObj.SetActive(true);
        yield return new WaitForSeconds(5);
        notenoughmoneyObj.SetActive(false);
    }

    IEnumerator DeactivateObj()
    {
        yield return new WaitForSeconds(5);
    }

    IEnumerator ActivateSellObj()
    {
        yield return new WaitForSeconds(5);
    }

}
}
