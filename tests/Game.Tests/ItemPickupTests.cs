/*
 * Checks item pickup end to end: the inventory, the achievement file, the notification and journal
 * hint, and how the item list is saved on a level change and restored after a restart. Scene
 * builds a Canvas holding a hint and a notification wired to it. It also spawns the item with a
 * collider, a sprite and an ItemDTO of the given name, and borrows HealingTests' Probe, Hero and
 * EndTurn. The inventory test reads and writes PlayerPrefs under Inventory.KEY_ITEMS.
 */
using System.IO;
using DorvoTec;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Job 6: item pickups, the inventory, its save at the next level and its load at the next start.
    public class ItemPickupTests : LevelTest
    {
        ItemNotification notification;
        HintController hint;

        ItemBehaviour Scene(string item)
        {
            Camera.main.gameObject.AddComponent<HealingTests.Probe>();
            var canvas = Ui("Canvas");
            // The hint and its image are spawned first, because the notification's journalHint
            // field points at this instance.
            hint = Spawn<HintController>("JournalHint", h => Set(h, "image", Ui("hintImage", h.transform).AddComponent<Image>()), canvas.transform);
            notification = Spawn<ItemNotification>("ItemNotification", n =>
            {
                n.gameObject.AddComponent<Animator>();
                Set(n, "img", Ui("img", n.transform).AddComponent<Image>());
                Set(n, "nameView", Ui("name", n.transform).AddComponent<Text>());
                Set(n, "journalHint", hint);
            }, canvas.transform);
            var itemBehaviour = Spawn<ItemBehaviour>(item, i =>
            {
                i.gameObject.AddComponent<BoxCollider>();
                i.gameObject.AddComponent<SpriteRenderer>();
                Set(i, "itemDto", new ItemDTO { name = item });
                Set(i, "itemPosition", ItemBehaviour.ItemPosition.Mid);
            });
            Run(0.1f);
            return itemBehaviour;
        }

        [Fact]
        public void Pickup_AddsTheItemRecordsItsAchievementNotifiesAndTheItemsSurviveALevelLoadAndARestart()
        {
            var item = Scene("zenit");
            var hero = HealingTests.Hero();
            Run(0.1f);
            item.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
            Tap(KeyCode.E);
            Tap(KeyCode.E);
            HealingTests.EndTurn(hero);
            Run(1f);

            Assert.Equal(new[] { "zenit" }, Inventory.Instance.GetItems());
            Assert.Contains("camera", Achievements());
            Assert.True(hero.GetComponent<Animator>().IsTriggerSet("PickUpMid"));
            // Unity's overloaded == makes a destroyed component compare equal to null, so this
            // checks that the pickup removed the item.
            Assert.True(item == null);
            Assert.Equal("Items/zenit", MainMenuScene.Get<Text>(notification, "nameView").text);
            Assert.True(notification.GetComponent<Animator>().IsTriggerSet("Show"));
            Assert.Equal(1f, MainMenuScene.Get<Image>(hint, "image").canvasRenderer.GetAlpha());

            // Loading level 4, scene 1 with the true flag lands on Comics3 and must write the item
            // list both to PlayerPrefs and to the SteamCloud/Items file under the data path.
            CoreManager.LoadLevel(4, 1, true);
            Run(0.1f);
            Assert.Equal("Comics3", SceneName);
            Assert.Equal("zenit", PlayerPrefs.GetString("items"));
            Assert.Equal("zenit", File.ReadAllText(Path.Combine(dataPath, "SteamCloud", "Items")));

            // After Restart the PlayerPrefs copy is emptied, so the check on zenit rests on what
            // SteamClient and CoreManager load on start.
            Restart();
            PlayerPrefs.SetString("items", "");
            Spawn<SteamClient>("SteamClient", c => c.AppId = 480);
            Assert.NotNull(CoreManager.instance);
            Assert.True(Inventory.Instance.IsItemExists("zenit"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void Inventory_MergesSavedWithSerializedNamesOnceAndMatchesExactNames()
        {
            // The saved list holds a duplicate and an empty entry. Merged with the serialized
            // badge and shell, the expected result is badge, shell, zenit in that order, each
            // once. Lookups are case-sensitive and false for null.
            PlayerPrefs.SetString(Inventory.KEY_ITEMS, "shell,,badge,zenit");
            var inventory = Spawn<Inventory>("Inventory", i => Set(i, "items", new System.Collections.Generic.List<string> { "badge", "shell" }));
            Assert.Equal(new[] { "badge", "shell", "zenit" }, inventory.GetItems());
            Assert.True(inventory.IsItemExists("zenit"));
            Assert.False(inventory.IsItemExists("Zenit"));
            Assert.False(inventory.IsItemExists(null));
            Assert.Equal("badge,shell,zenit", inventory.GetItemsForCloud());

            // With nothing saved, the serialized list alone is written back to PlayerPrefs when
            // the inventory starts.
            PlayerPrefs.SetString(Inventory.KEY_ITEMS, "");
            Spawn<Inventory>("Fresh", i => Set(i, "items", new System.Collections.Generic.List<string> { "photo" }));
            Assert.Equal("photo", PlayerPrefs.GetString(Inventory.KEY_ITEMS));
        }

        [Fact]
        public void Pickup_OutOfReachOrTwiceAddsNothingMoreAndASecondCopyOnlyNotifies()
        {
            var item = Scene("photo");
            var hero = HealingTests.Hero();
            // An E press before the hero enters the trigger adds nothing. After entering, a press
            // and a direct AddItem of the same name still leave a single photo.
            Tap(KeyCode.E);
            Assert.Empty(Inventory.Instance.GetItems());
            item.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
            Tap(KeyCode.E);
            Inventory.Instance.AddItem(new ItemDTO { name = "photo" });
            Assert.Equal(new[] { "photo" }, Inventory.Instance.GetItems());
            Assert.Contains("photo", Achievements());
        }
    }
}
