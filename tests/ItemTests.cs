/*
 * Each test calls Begin(), then drives the game with text commands through Run, whose returned
 * screen text is searched for quoted labels and bracketed buttons. Item counts, gold, locks,
 * boosters and equipped slots are checked directly on GameFSM.gameData, the resources and the
 * city's fighters, so every visible change is matched against the data behind it. The armory and
 * storehouse tests count sales at the prices the files state, against the 500 gold from the start.
 * The equipment tests tap Marcus in the gladiator residence, and the last one restarts the session
 * to check what is saved.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The items from the host: the armory sells and buys back, the storehouse lists its consumables,
/// sells, buys back and uses a booster, an item's details lock it, a consumable heals a gladiator,
/// and a gladiator equips items and wears them again after a restart.
/// </summary>
public class ItemTests : GameTest
{
    private static CityFighter Marcus()
    {
        // Looks the fighter up by its name on each call rather than keeping a reference, so it
        // still finds Marcus in the entities rebuilt after StartSession.
        return CityManager.Instance.fighterEntities.Find(f => f.name == "Marcus");
    }

    [Fact]
    public void ArmorySellsAnItemForGoldAndBuysOnlyASoldOneBack()
    {
        Begin();
        // The armory label has no space before its count, unlike the storehouse's "capacity 2/5",
        // so these strings must match the screen exactly; the armory starts with 4 items in room
        // for 10.
        Assert.Contains("\"Weapons capacity4/10\"", Run("tap Armory"));

        // The spear comes first, as the best item, and sells for 20.
        string screen = Run("tap SellItem");
        // 500 starting gold plus the spear's 20 gives 520, and the item count drops from 4 to 3.
        Assert.Equal(520, Resource(ResourceTypes.GOLD));
        Assert.Contains("\"Weapons capacity3/10\"", screen);
        Assert.Contains("[SoldTab]", screen);

        Run("tap SoldTab");
        screen = Run("tap SellItem");
        // Buying back costs what the sale paid, so 520 − 20 returns to 500 and the count to 4/10.
        Assert.Equal(500, Resource(ResourceTypes.GOLD));
        Assert.Contains("\"Weapons capacity4/10\"", screen);
        // With the sold list empty again, the tab is no longer drawn.
        Assert.DoesNotContain("[SoldTab]", screen);

        // Sold items can be bought back only until the armory closes.
        EquipableItemData sword = GameFSM.gameData.armory.GetAllItems()[0];
        // The first listed item is sold and the armory is closed, and the close empties
        // recoverItems.
        Run("tap SellItem", "tap CloseArmory");
        Assert.Empty(GameFSM.gameData.armory.recoverItems);
        // The id no longer has a sold entry to recover, so the count stays at 4 − 1 = 3.
        GameFSM.gameData.RecoverArmoryItem(sword.id);
        Assert.Equal(3, GameFSM.gameData.armory.GetAllItems().Count);
    }

    [Fact]
    public void AFullArmoryAtTheTopLevelGetsAnEmptySlotForTheItemSold()
    {
        Begin();
        // Two upgrades raise the capacity to 20, and 4 starting items plus 16 helmets fill it.
        Find("Armory").UpgradeBuilding(1, true);
        Find("Armory").UpgradeBuilding(2, true);
        for (int i = 0; i < 16; i++)
        {
            GameFSM.gameData.AddArmoryItem(new EquipableItemData("Items/Equipable/Helmet_R2"), SlotType.Generic, false);
        }
        Assert.Contains("\"Weapons capacity20/20\"", Run("tap Armory"));

        // Selling from a full window must add exactly one empty slot in the sold item's place.
        Run("tap SellItem");
        FENLAREXArmoryWindow window = CityHud.Instance.armoryWindow;
        Assert.Single(window.slots.FindAll(s => s is FENLAREXEmptySlot));
        // Slot objects and grid children must stay one to one, so that no slot is left behind or
        // created twice.
        Assert.Equal(window.slots.Count, window.gridTransform.childCount);
    }

    [Fact]
    public void StorehouseListsItsConsumablesAgainstItsCapacity()
    {
        Begin();
        string screen = Run("tap Storehouse");
        // The storehouse starts with 2 consumables in room for 5; the level-2 label is shown
        // already at the start.
        Assert.Contains("\"Consumables capacity 2/5\"", screen);
        Assert.Contains("\"Unlocked at level 2\"", screen);

        for (int i = 0; i < 4; i++)
        {
            // Four potions added to the data push the storehouse past its capacity, to 6 of 5.
            GameFSM.gameData.AddConsumableItem(new ConsumableItemData("Items/Consumable/HealingPotion_R1"), false);
        }
        // The window is closed and opened again so that it is built from the changed data.
        screen = Run("tap CloseStorehouse", "tap Storehouse");
        Assert.Contains("\"Consumables capacity 6/5\"", screen);
        Assert.Equal(Color.red, CityHud.Instance.storehouseWindow.capacity.color);
        // The one over the capacity is listed once, like the others.
        Assert.Equal(6, CityHud.Instance.storehouseWindow.slots.FindAll(s => s is FENLAREXConsumableStorehouseSlotBase).Count);
    }

    [Fact]
    public void StorehouseSellsBuysBackAndUsesABoosterOnlyWhileNoneIsOn()
    {
        Begin();
        // The booster comes first and sells for 25, the potion for 10.
        string screen = Run("tap Storehouse", "tap SellConsumable", "tap SellConsumable");
        // 500 + 25 for the booster + 10 for the potion = 535, and the storehouse is empty at 0/5.
        Assert.Equal(535, Resource(ResourceTypes.GOLD));
        Assert.Contains("\"Consumables capacity 0/5\"", screen);
        Assert.Contains("[SoldTab]", screen);

        screen = Run("tap SoldTab", "tap SellConsumable");
        // The first item in the sold tab is the booster, so buying it back takes its 25: 535 − 25
        // = 510.
        Assert.Equal(510, Resource(ResourceTypes.GOLD));
        Assert.Contains("\"Consumables capacity 1/5\"", screen);

        // Using the booster switches the XP booster on and takes the only stored consumable,
        // leaving the inventory empty.
        Run("tap StoredTab", "tap UseBooster");
        Assert.True(BoosterManager.Instance.CheckIfBoostersAreActive(BoosterType.XP));
        Assert.Empty(GameFSM.gameData.inventoryConsumable.GetAllItems());
        GameFSM.gameData.AddConsumableItem(new ConsumableItemData("Items/Consumable/XpBooster_R2"), false);
        // A second booster is refused while the first is on, and it stays in the storehouse.
        screen = Run("tap CloseStorehouse", "tap Storehouse", "tap UseBooster");
        Assert.Contains("\"A Experience booster is already on\"", screen);
        Assert.Single(GameFSM.gameData.inventoryConsumable.GetAllItems());
    }

    [Fact]
    public void StorehouseGridKeepsOneSlotAPlaceAfterTheLastBuyBackAndASaleWhenFull()
    {
        Begin();
        FENLAREXStorehouseWindow window = CityHud.Instance.storehouseWindow;
        // Both items are sold and the first is bought back, so the next tap buys back the last
        // one.
        Run("tap Storehouse", "tap SellConsumable", "tap SellConsumable", "tap SoldTab", "tap SellConsumable");
        string screen = Run("tap SellConsumable");
        Assert.Contains("\"Consumables capacity 2/5\"", screen);
        Assert.DoesNotContain("[SoldTab]", screen);
        // The grid keeps 12 slots, and 12 children under it, once the sold list is empty again.
        Assert.Equal(12, window.slots.Count);
        Assert.Equal(12, window.gridTransform.childCount);

        Run("tap CloseStorehouse");
        // After two upgrades the capacity is 12, and 2 + 10 potions fill it exactly.
        Find("Storehouse").UpgradeBuilding(1, true);
        Find("Storehouse").UpgradeBuilding(2, true);
        for (int i = 0; i < 10; i++)
        {
            GameFSM.gameData.AddConsumableItem(new ConsumableItemData("Items/Consumable/HealingPotion_R1"), false);
        }
        Assert.Contains("\"Consumables capacity 12/12\"", Run("tap Storehouse"));
        Run("tap SellConsumable");
        // As in the armory, a sale from a full window leaves exactly one empty slot, with slots
        // and grid children still matched.
        Assert.Single(window.slots.FindAll(s => s is FENLAREXEmptySlot));
        Assert.Equal(window.slots.Count, window.gridTransform.childCount);
    }

    [Fact]
    public void ItemDetailShowsStatsAndForgeGainAndALockedItemIsNotForSale()
    {
        Begin();
        // A visitor's item window has no lock; back home it has one again.
        Run("tap RankingButton", "tap RankingRow1", "tap VisitCityButton", "tap Armory");
        Assert.DoesNotContain("[LockItem]", Run("tap ItemInfo"));
        Run("tap CloseItem", "tap CloseArmory", "tap ReturnHomeButton");
        Run("tap Armory");
        // Back in the player's own city, the first item's details are the spear's: its shown name,
        // damage 7, forge 0 of 5 and the gain of the next forge level.
        string screen = Run("tap ItemInfo");
        Assert.Contains("\"Hasta\"", screen);
        Assert.Contains("\"Damage\"", screen);
        Assert.Contains("\"7\"", screen);
        Assert.Contains("\"Forge level 0/5\"", screen);
        Assert.Contains("\"Next forge level: Damage +1.5\"", screen);

        // Tapping the lock changes the shown icon and sets locked on the spear's data.
        Assert.Contains("(icon Locked)", Run("tap LockItem"));
        screen = Run("tap CloseItem");
        Assert.True(GameFSM.gameData.armory.GetAllItems().Find(i => i.objPath == "Items/Equipable/Spear_R1").locked);
        // Three unlocked items keep their sell button, the spear has none.
        Assert.Equal(3, screen.Split("[SellItem]").Length - 1);
    }

    [Fact]
    public void AConsumableHealsTheGladiatorItIsUsedOn()
    {
        Begin();
        Run("tap GladiatorResidence", "tap Marcus");
        // The consumables list shows the potion's heal as "+50%".
        string screen = Run("tap Consumables");
        Assert.Contains("\"+50%\"", screen);

        screen = Run("tap UseConsumable");
        // One potion brings Marcus to full health, 265 of 265, and one of the two starting
        // consumables is left.
        Assert.Contains("\"265/265\"", screen);
        Assert.True(Marcus().IsHealed());
        Assert.Single(GameFSM.gameData.inventoryConsumable.GetAllItems());
    }

    [Fact]
    public void EquippingAnItemRaisesThePowerAndTakingItOffGivesItBack()
    {
        Begin();
        Run("tap GladiatorResidence", "tap Marcus");
        // Opening the right-weapon slot shows Marcus's power without a weapon, 64.
        Assert.Contains("\"Power 64\"", Run("tap RightWeaponSlot"));

        // The sword's row is found by its item path and its button clicked through the event
        // system; the screen is read after a 0.1 second wait.
        FighterDetailItemSelect sword = System.Array.Find(Object.FindObjectsOfType<FighterDetailItemSelect>(), _row => _row.Item.objPath == "Items/Equipable/Sword_R1");
        UnityEngine.EventSystems.EventSystem.Click(sword.btn.gameObject);
        string screen = Run("wait 0.1");
        // The sword raises power from 64 to 70, puts a model under the right arm anchor and leaves
        // the armory with 3 items.
        Assert.Contains("\"Power 70\"", screen);
        Assert.Contains("\"Equipped\"", screen);
        Assert.Equal("Items/Equipable/Sword_R1", Marcus().Data.GetItem(SlotType.RightWeapon).objPath);
        Assert.Equal(1, Marcus().GetComponent<FighterEquipment>().rightArmAnchor.childCount);
        Assert.Equal(3, GameFSM.gameData.armory.GetAllItems().Count);

        // Tapping EquipItem on the equipped sword takes it off: power returns to 64, the slot is
        // empty and the armory is back to 4.
        Assert.Contains("\"Power 64\"", Run("tap EquipItem"));
        Assert.Null(Marcus().Data.GetItem(SlotType.RightWeapon));
        Assert.Equal(4, GameFSM.gameData.armory.GetAllItems().Count);
    }

    [Fact]
    public void AnItemAboveTheGladiatorsRankIsListedButCannotBeEquipped()
    {
        Begin();
        // The loaded sword prefab's minimum rank is set to 1, which the slot list shows as "Needs
        // rank 2".
        Resources.Load<EquipableItemPrefab>("Items/Equipable/Sword_R1").equipmentInfo.minimumRankForEquip = 1;
        Run("tap GladiatorResidence", "tap Marcus");
        string screen = Run("tap RightWeaponSlot");
        Assert.Contains("\"Needs rank 2\"", screen);

        // The tap is refused with a message and the slot stays empty.
        screen = Run("tap EquipItem");
        Assert.Contains("\"The gladiator's rank is too low\"", screen);
        Assert.Null(Marcus().Data.GetItem(SlotType.RightWeapon));
    }

    [Fact]
    public void TakingOffAnItemIntoAFullArmoryKeepsItOverTheCapacity()
    {
        Begin();
        // Equipping the sword leaves 3 items in the armory, and the 7 helmets bring it to 10 of
        // 10.
        Run("tap GladiatorResidence", "tap Marcus", "tap RightWeaponSlot", "tap EquipItem");
        for (int i = 0; i < 7; i++)
        {
            GameFSM.gameData.AddArmoryItem(new EquipableItemData("Items/Equipable/Helmet_R2"), SlotType.Generic, false);
        }
        // Taking the sword off into the full armory keeps it, counted as one overflow item: 11 of
        // 10, with the label in red.
        Run("tap EquipItem", "tap CloseFighter", "back");
        Assert.Single(GameFSM.gameData.armory.GetAllOverflowItems());
        Assert.Contains("\"Weapons capacity11/10\"", Run("tap Armory"));
        Assert.Equal(Color.red, CityHud.Instance.armoryWindow.capacity.color);
    }

    [Fact]
    public void AnEquippedSwordIsInTheHandAgainAfterARestart()
    {
        Begin();
        // After quit, a new session is started on the same output and loads the saved game.
        Run("tap GladiatorResidence", "tap Marcus", "tap RightWeaponSlot", "tap EquipItem", "quit");
        session = StartSession(output);
        // The restored equipment holds the sword by its prefab path, and its model is again under
        // the right arm anchor.
        Assert.Equal("Items/Equipable/Sword_R1", Marcus().GetComponent<FighterEquipment>().GetItem(SlotType.RightWeapon).itemPrefab.infoPrefabPath);
        Assert.Equal(1, Marcus().GetComponent<FighterEquipment>().rightArmAnchor.childCount);
    }
}
