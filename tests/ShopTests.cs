/*
 * Tests drive the shop scene through its public UI. Each one opens the shop by walking to it and
 * holding E, then sends Buy, Set and close messages to the entry objects that the shop lists. It
 * checks money, owned items, visible buttons and which cameras are active. Money is set before
 * each purchase, so the asserted balances follow from the prices: 300 minus the first weapon gives
 * 200, and three ammo buys bring that to 140.
 */
using MelviTor;
using MelviTor.Tools.SaveSystem;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShopTests : SceneTest
    {
        /// <summary>
        /// Reads the singleton each time, so the shop instance current at that moment is the one
        /// used.
        /// </summary>
        private static ShopManager Shop
        {
            get { return ShopManager.instance; }
        }

        /// <summary>
        /// Entries are the list items the shop builds, and each carries a ShopItemUI. An index past
        /// the list's count throws, and the assert then fails.
        /// </summary>
        private static ShopItemUI Entry(System.Collections.Generic.List<GameObject> entries, int index)
        {
            return entries[index].GetComponent<ShopItemUI>();
        }

        /// <summary>
        /// The player must stand at the shop before E is held, or the panel stays closed.
        /// </summary>
        private static void OpenShop()
        {
            Goto("Shop");
            Hold(KeyCode.E);
        }

        [Fact]
        public void TheShopSellsForMoneyAndGivesControlBackOnClose()
        {
            OpenShop();
            Assert.True(Shop.ShopPanel.activeSelf);
            Assert.False(Player.CanControll);
            Assert.False(GameManager.instance.PlayerCanvas.activeSelf);
            Near(Shop.playerPos.position, Player.transform.position);

            // The money set in the scene is too low for this buy. The buy fails, shows the
            // not-enough-money notice and leaves the weapon locked.
            Run("send " + Name(Shop.ItemWeaponsUI[0]) + " Buy");
            Assert.True(Shop.notenoughmoneyObj.activeSelf);
            Assert.False(WeaponManager.instance.OpenWeapons[1]);
            // The notice hides itself after this many steps.
            Step(251);
            Assert.False(Shop.notenoughmoneyObj.activeSelf);

            GameManager.instance.Money = 300f;
            Run("send " + Name(Shop.ItemWeaponsUI[0]) + " Buy");
            Assert.Equal(200f, GameManager.instance.Money);
            Assert.True(WeaponManager.instance.OpenWeapons[1]);
            // Buying a weapon also equips it, and the money label is refreshed to the new balance.
            Assert.Same(Weapon(1), Player.PWController.CurrentSelectedWeapon);
            Assert.Equal("$ 200", Shop.MoneyText.text);

            Run("send " + Name(Shop.ItemAmmoUI[0]) + " Buy");
            Run("send " + Name(Shop.ItemAmmoUI[1]) + " Buy");
            Run("send " + Name(Shop.ItemAmmoUI[2]) + " Buy");
            // Three ammo buys cost 60 in all (200 to 140). They add boxes to weapon 1, a bandage,
            // and bullets plus a box to weapon 3.
            Assert.Equal(3, Weapon(1).BulletBoxCount);
            Assert.Equal(1, WeaponManager.instance.bandagecount);
            Assert.Equal(2, Weapon(3).BulletsLeft);
            Assert.Equal(1, Weapon(3).BulletBoxCount);
            Assert.Equal(140f, GameManager.instance.Money);

            Run("send " + Name(Shop.ItemHatsUI[0]) + " Buy");
            Assert.True(Player.hats.Hat[1].activeSelf);
            // The hat is shown on both the player and the shop's preview clone. It costs 50, so
            // 140 falls to 90.
            Assert.True(Shop.PlayerClone.Hat[1].activeSelf);
            Assert.Equal(90f, GameManager.instance.Money);

            Run("send Shop CloseShop");
            // Closing restores control only after a step, so the state is read once that step has
            // run.
            Step();
            Assert.False(Shop.ShopPanel.activeSelf);
            Assert.True(Player.CanControll);
            Assert.True(GameManager.instance.PlayerCanvas.activeSelf);
        }

        [Fact]
        public void TheListsShowWhatIsOwned()
        {
            OpenShop();
            // Before any buy, one weapon is for sale, two ammo entries are listed starting with
            // Bandage, and the hats show Buy but not Set.
            Assert.Single(Shop.ItemWeaponsUI);
            Assert.Equal(2, Shop.ItemAmmoUI.Count);
            Assert.Equal("Bandage", Entry(Shop.ItemAmmoUI, 0).Name.text);
            Assert.Equal("$30", Entry(Shop.ItemAmmoUI, 1).PriceText.text);
            Assert.Equal(2, Shop.ItemHatsUI.Count);
            Assert.True(Entry(Shop.ItemHatsUI, 0).BuyBtn.activeSelf);
            Assert.False(Entry(Shop.ItemHatsUI, 0).SetBtn.activeSelf);

            GameManager.instance.Money = 500f;
            Run("send " + Name(Shop.ItemWeaponsUI[0]) + " Buy");
            Assert.Empty(Shop.ItemWeaponsUI);
            // Buying the only weapon removes it from the list, and its ammo goes to the head of
            // the ammo list.
            Assert.Equal("Revolver Ammo", Entry(Shop.ItemAmmoUI, 0).Name.text);

            Run("send " + Name(Shop.ItemHatsUI[0]) + " Buy");
            Run("send " + Name(Shop.ItemHatsUI[1]) + " Buy");
            ShopItemUI cowboy = Entry(Shop.ItemHatsUI, 0);
            ShopItemUI bowler = Entry(Shop.ItemHatsUI, 1);
            // An owned hat that is not worn offers Set and hides its price. The worn hat offers
            // neither button.
            Assert.True(cowboy.SetBtn.activeSelf && !cowboy.BuyBtn.activeSelf && !cowboy.PriceText.gameObject.activeSelf);
            Assert.False(bowler.SetBtn.activeSelf || bowler.BuyBtn.activeSelf);

            Run("send " + Name(cowboy.gameObject) + " Set");
            Assert.Equal(1, MelviTorSave.GetInt("HatsID"));
            Assert.True(Player.hats.Hat[1].activeSelf && !Player.hats.Hat[2].activeSelf);
            // The two hats cost 130 together, so the 400 left after the weapon drops to 270.
            Assert.Equal(270f, GameManager.instance.Money);
        }

        [Fact]
        public void TheHatsViewSwapsTheCameras()
        {
            OpenShop();
            Run("send Shop OpenHats");
            Assert.True(Shop.Camera2.activeSelf && Shop.PlayerHats.activeSelf);
            // Opening hats swaps to the second camera and the hat pose, and "ClooseHats" swaps
            // both back.
            Assert.False(Shop.Camera.activeSelf || Shop.PlayerStandIdle.activeSelf);
            Run("send Shop ClooseHats");
            Assert.True(Shop.Camera.activeSelf && Shop.PlayerStandIdle.activeSelf);
            Assert.False(Shop.Camera2.activeSelf || Shop.PlayerHats.activeSelf);
        }
    }
}
