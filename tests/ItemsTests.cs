/*
 * Checks the player's inventory, the pickups and the scene props: slots that stack, move and
 * empty, weapons added once, keys, ammo and grenade boxes, treasure, the bomb, hats and the tent.
 * Most tests reach a prop with Goto, press E with Hold and read the state afterwards. Others call
 * inventory methods through Run's send commands. WeaponManager.instance.OpenWeapons decides what
 * several pickups do, so some tests open a weapon slot first to take the other branch.
 */
using System.Linq;
using MelviTor;
using MelviTor.Tools.SaveSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ItemsTests : SceneTest
    {
        /// <summary>
        /// Finds the PlayerInventory in the scene anew on each read.
        /// </summary>
        private static PlayerInventory Inventory
        {
            get { return Object.FindObjectOfType<PlayerInventory>(); }
        }

        [Fact]
        public void TheInventoryTogglesAndWithholdsControl()
        {
            Step();
            Hold(KeyCode.I);
            Step();
            Assert.True(Inventory.LeftUpPanel.activeSelf);
            Assert.False(Player.CanControll);
            Assert.False(Player.PCamera.CanControll);
            Hold(KeyCode.I);
            Assert.False(Inventory.LeftUpPanel.activeSelf);
            Assert.True(Player.CanControll);
        }

        [Fact]
        public void TheInventoryLaysOutItemAndWeaponSlots()
        {
            Step();
            Assert.Equal(15, Inventory.Items.Count);
            Assert.Equal(Player.PWController.Weapons.Length, Inventory.Weapons.Count);
            // There are fifteen item slots, and slot 7 sits at (193, -80) in its parent. Every
            // slot starts locked and empty.
            Near(new Vector3(193f, -80f, 0f), Inventory.Items[7].transform.localPosition);
            Assert.All(Inventory.Items, item => Assert.True(item.Locked && item.Empty));
        }

        [Fact]
        public void ItemsStackCountDownAndEmpty()
        {
            Step();
            Run("send Inventory AddItem Bandage 5 Bandage Heals 2 none");
            Run("send Inventory AddItem Bandage 5 Bandage Heals 1 none");
            Run("send Inventory AddItem Key 1 Key Opens 1 none");
            // Two Bandage adds of 2 and 1 stack in slot 0 as 3, which its text shows, while the
            // Key takes the next slot.
            Assert.Equal(3, Inventory.Items[0].Qtd);
            Assert.Equal("3", Inventory.Items[0].ItemQtd.text);
            Assert.Equal("Key", Inventory.Items[1].Name);
            // With the trailing false the count is set to 7 instead of added, which would have
            // given 3 + 7 = 10.
            Run("send Inventory AddItem Bandage 5 Bandage Heals 7 none false");
            Assert.Equal(7, Inventory.Items[0].Qtd);

            // A use with no count takes one, 7 to 6, while the form ending in 0 empties the slot.
            // A later add starts the slot again from 1.
            Run("send Inventory UseItem Bandage 5 Bandage");
            Assert.Equal(6, Inventory.Items[0].Qtd);
            Run("send Inventory UseItem Bandage 5 Bandage 0");
            Assert.True(Inventory.Items[0].Empty);
            Run("send Inventory AddItem Bandage 5 Bandage Heals 1 none");
            Assert.Equal(1, Inventory.Items[0].Qtd);
            Assert.False(Inventory.Items[0].Empty);
        }

        [Fact]
        public void WeaponsAreAddedOnceAndTheSelectedOneIsNeverDropped()
        {
            Step();
            // The second Revolver add is ignored, so the Pick goes to slot 1 and slot 2 stays
            // empty.
            Run("send Inventory AddWeapon 1 Revolver none");
            Run("send Inventory AddWeapon 1 Revolver none");
            Run("send Inventory AddWeapon 2 Pick none Pick");
            Assert.Equal("Revolver", Inventory.Weapons[0].Name);
            Assert.Equal(2, Inventory.Weapons[1].Id);
            Assert.Equal("Pick", Inventory.Weapons[1].Name);
            Assert.True(Inventory.Weapons[2].Empty);

            WeaponManager.instance.OpenWeapons[1] = true;
            WeaponManager.instance.OpenWeapons[2] = true;
            // With weapon 1 selected, dropping it leaves its slot filled. Dropping the Pick
            // empties slot 1 and closes its OpenWeapons entry, while weapon 1's entry stays open.
            Player.PWController.PickUpWeapon(1);
            Run("send Inventory DropWeapon 1");
            Assert.False(Inventory.Weapons[0].Empty);
            Run("send Inventory DropWeapon 2");
            Assert.True(Inventory.Weapons[1].Empty);
            Assert.False(WeaponManager.instance.OpenWeapons[2]);
            Assert.True(WeaponManager.instance.OpenWeapons[1]);
        }

        [Fact]
        public void AClickedSlotMovesToTheNextClickedSlot()
        {
            Hold(KeyCode.I);
            Texture icon = new Texture();
            Inventory.AddItem("Bandage", 5, TObject.Type.Bandage, "Heals", 2, icon);
            // Clicking a filled slot starts a move, marks the slot and fills the description with
            // the item's name, text and icon; the slot shows the move texture after a step.
            Run("send " + Name(Inventory.Items[0].gameObject) + " OnClick");
            Assert.True(Inventory.IsMovingItem);
            Assert.True(Inventory.Items[0].isMoving);
            Assert.Equal("Bandage", Inventory.ItemDescriptionName.text);
            Assert.Equal("Heals", Inventory.ItemDescription.text);
            Assert.Same(icon, Inventory.ItemDescriptionImage.texture);
            Step();
            Assert.Same(Inventory.SlotTMoveTexture, Inventory.Items[0].SlotImage.texture);

            // A click on empty slot 4 moves the whole stack there and resets slot 0 to the name
            // "Item" and Id 0.
            Run("send " + Name(Inventory.Items[4].gameObject) + " OnClick");
            Assert.False(Inventory.IsMovingItem);
            Assert.Equal("Bandage", Inventory.Items[4].Name);
            Assert.Equal(2, Inventory.Items[4].Qtd);
            Assert.False(Inventory.Items[4].Empty);
            Assert.True(Inventory.Items[0].Empty);
            Assert.Equal("Item", Inventory.Items[0].Name);
            Assert.Equal(0, Inventory.Items[0].Id);
        }

        [Fact]
        public void APickedUpKeyIsOwnedAndCounted()
        {
            PlayerKeysController keys = Player.GetComponent<PlayerKeysController>();
            // PickupKey 2 1 gives key 1 a quantity of 2, so the first number is the count and the
            // second the key id. An id of 9 changes neither key.
            Run("send Player PickupKey 2 1");
            KeyConfig key = keys.Keys[0];
            Assert.True(key.HasKey);
            Assert.Equal(2, key.Quantity);
            Run("send Player PickupKey 3 9");
            Assert.Equal(2, key.Quantity);
            Assert.False(keys.Keys[1].HasKey);
            Assert.Equal(0, keys.Keys[1].Quantity);
        }

        [Fact]
        public void PickingUpAWeaponUnlocksAndEquipsIt()
        {
            Goto("PickWeapon");
            Hold(KeyCode.E);
            Step(30);
            // The pickup opens weapon 1 and selects it in both the player and WeaponManager. It
            // also shows the model, sets the left-hand IK target and removes the pickup object.
            Assert.True(WeaponManager.instance.OpenWeapons[1]);
            Assert.Equal(1, Player.WeaponId);
            Assert.Equal(1, WeaponManager.instance.nowWeapon);
            Assert.Same(Weapon(1), Player.PWController.CurrentSelectedWeapon);
            Assert.True(Weapon(1).Model.activeSelf);
            Assert.Same(Weapon(1).LeftHandIK, Player.PWController.lefthand.targer);
            Assert.Null(Find("PickWeapon"));
        }

        [Fact]
        public void ABulletBoxNeedsItsWeaponOpen()
        {
            Goto("BulletBox");
            Hold(KeyCode.E);
            Step(30);
            // While the weapon is still closed, the box count stays at 2 and the box stays in the
            // scene. Once the weapon is open, the same press makes the count 3 and the box is
            // gone.
            Assert.Equal(2, Weapon(1).BulletBoxCount);
            Assert.NotNull(Find("BulletBox"));

            WeaponManager.instance.OpenWeapons[1] = true;
            Step(30);
            Hold(KeyCode.E);
            Step(30);
            Assert.Equal(3, Weapon(1).BulletBoxCount);
            Assert.Null(Find("BulletBox"));
        }

        [Fact]
        public void ABandageAndAnOwnedWeaponArePickedUp()
        {
            Goto("Bandage");
            Hold(KeyCode.E);
            Step(30);
            Assert.Equal(1, WeaponManager.instance.bandagecount);
            Step(30);

            WeaponManager.instance.OpenWeapons[1] = true;
            Goto("PickWeapon");
            // Once its weapon is open, the PickWeapon prop reports itself as a BulletBox, so
            // picking it up adds a box, 2 to 3.
            Assert.Equal(TObject.Type.BulletBox, Get<PickObject>("PickWeapon").Type);
            Hold(KeyCode.E);
            Step(30);
            Assert.Equal(3, Weapon(1).BulletBoxCount);
        }

        [Fact]
        public void AmmoBoxesGiveGrenadesOrFullMagazines()
        {
            Goto("GrenadeBox");
            Hold(KeyCode.E);
            // The grenade box fills weapon 4 to 7 at the press itself and starts the pick-down
            // animation; the box is gone a step later.
            Assert.Equal(7, Weapon(4).BulletsLeft);
            Assert.True(Player.IsPickupAmmo);
            Assert.True(Player.PAnimator.GetBool("PickDown"));
            Step();
            Assert.Null(Find("GrenadeBox"));

            WeaponManager.instance.OpenWeapons[1] = true;
            Weapon(1).BulletsLeft = 0;
            Weapon(2).BulletsLeft = 0;
            Goto("AmmoBox");
            Hold(KeyCode.E);
            Step();
            // The ammo box refills only open weapons: weapon 1 gets a full 6, weapon 2, never
            // opened, stays at 0, and the box remains.
            Assert.Equal(6, Weapon(1).BulletsLeft);
            Assert.Equal(0, Weapon(2).BulletsLeft);
            Assert.NotNull(Find("AmmoBox"));
        }

        [Fact]
        public void TheTreasureGivesMoneyOnce()
        {
            Goto("Treasure");
            Assert.Equal("Press E to use", NotifierManager.instance.NoticeText.text);
            Assert.True(NotifierManager.instance.NoticeText.gameObject.activeSelf);
            Hold(KeyCode.E, 5);
            // The hold pays 25 money once and removes the chest.
            Assert.Equal(25f, GameManager.instance.Money);
            Assert.Null(Find("Treasure"));
        }

        [Fact]
        public void TheBombIsPlantedByHoldingEAndBlownByTheButton()
        {
            SettingBomb bomb = Get<SettingBomb>("Bomb");
            Goto("Bomb");
            Assert.Equal("Hold E to plant the bomb", NotifierManager.instance.NoticeText.text);
            Hold(KeyCode.E, 10);
            // After a short hold the timer shows and its fill is past 0.1. One step after letting
            // go, the time is back to 0 and the image is hidden.
            Assert.True(bomb.timerImg.gameObject.activeSelf);
            Assert.True(bomb.timerImg.fillAmount > 0.1f);
            Step();
            Assert.Equal(0f, bomb.time);
            Assert.False(bomb.timerImg.gameObject.activeSelf);

            // A long enough hold plants the bomb: GameManager keeps it as ExplosionObj and shows
            // the button and the TNT.
            Hold(KeyCode.E, 55);
            Assert.Same(bomb, GameManager.instance.ExplosionObj);
            Assert.True(GameManager.instance.ExplosionBtn.activeSelf);
            Assert.True(Find("TNT").activeSelf);
            Assert.Equal("Press the button to blow it up", NotifierManager.instance.NoticeText.text);

            // The blast detaches the fire so it stays in the world, plays the sound and brings the
            // player to 50 health. It also clears GameManager's bomb and hides the button.
            Run("send GameManager Explosion");
            Assert.True(bomb.fire.activeSelf);
            Assert.Null(bomb.fire.transform.parent);
            Assert.True(bomb._audio.isPlaying);
            Assert.Equal(50f, Player.Health);
            Assert.Null(GameManager.instance.ExplosionObj);
            Assert.False(GameManager.instance.ExplosionBtn.activeSelf);

            // A bomb without a fire object still blows.
            Run("set Bomb fire none");
            Run("send Bomb Boom");
            // The second blast takes the other 50.
            Assert.Equal(0f, Player.Health);
        }

        [Fact]
        public void HatsShowOnlyTheChosenOne()
        {
            Run("send Player SetHats 2");
            // Only hat 2 stays active, and the choice is saved under HatsID.
            Assert.Equal(new[] { false, false, true }, Player.hats.Hat.Select(hat => hat.activeSelf));
            Assert.Equal(2, MelviTorSave.GetInt("HatsID"));
        }

        [Fact]
        public void TheTentSlowsTimeUntilItEnds()
        {
            // The interstitial request count is read first so that exactly one new request can be
            // checked when the tent ends.
            int ads = AdmobAd.Instance().InterstitialRequests;
            Goto("Wigwam");
            Hold(KeyCode.E);
            Assert.Equal(0.5f, Time.timeScale);
            Assert.True(Find("TentScene").activeSelf);
            Assert.False(Player.CanControll);
            Assert.False(GameManager.instance.PlayerCanvas.activeSelf);
            // Ending the tent restores timeScale 1, swaps TentScene out for Tent, and gives back
            // control and the player canvas.
            Run("send Wigwam EndWigwan");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(ads + 1, AdmobAd.Instance().InterstitialRequests);
            Assert.True(Find("Tent").activeSelf);
            Assert.Null(Find("TentScene"));
            Assert.True(Player.CanControll);
            Assert.True(GameManager.instance.PlayerCanvas.activeSelf);
        }
    }
}
