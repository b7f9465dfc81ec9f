/*
 * Builds one FighterManager with a TimeManager and a TableExperienceModule filled from the shipped
 * Fighters JSON. It then checks FighterData made by the Fighter helper: experience, level-ups and
 * promotion, skills, unlocks, stats from equipped items, the training-loss deadline and
 * CreateCopy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// G5: a gladiator's data through FighterData and FighterManager, on the shipped tables: XP, level
/// and rank, skills, unlocks, own inventory, training deadline, JSON copy.
/// </summary>
public class FighterTests : GameTest
{
    private readonly FighterManager manager;

    public FighterTests()
    {
        // The object stays inactive while the manager and experience module are filled from JSON,
        // so both hold that data once it is activated; the one module serves as both expModule and
        // expModuleOld.
        GameObject go = new GameObject("FighterManager");
        go.SetActive(false);
        go.AddComponent<TimeManager>();
        manager = go.AddComponent<FighterManager>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Fighters/FighterManager").text, manager);
        TableExperienceModule experience = go.AddComponent<TableExperienceModule>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Fighters/Experience").text, experience);
        manager.expModule = experience;
        manager.expModuleOld = experience;
        go.SetActive(true);
    }

    private static FighterData Fighter(int _rank, int _lvl, int _xp)
    {
        // metaLvl counts levels across ranks: the rank times LEVELS_PER_RANK plus the level within
        // the rank. Experience is added before the inventory is initialized.
        FighterData data = new FighterData(new FighterData.LevelData { rank = _rank, lvl = _lvl, metaLvl = _rank * FighterManager.LEVELS_PER_RANK + _lvl });
        data.type = FighterTypes.SWORD_SHIELD;
        data.ModifyXp(_xp);
        data.InitializeInventory();
        return data;
    }

    [Fact]
    public void ExperienceLevelsUpInsideARankAndPromotesAtItsEnd()
    {
        FighterData data = Fighter(0, 1, 175);
        Assert.Equal(0.5f, data.GetExpProgress());
        // Half-way progress is not enough to level up; 250 more is, while promotion waits for the
        // end of the rank.
        Assert.False(data.CanLevelUp());

        data.ModifyXp(250);
        Assert.True(data.CanLevelUp());
        Assert.False(data.CanPromote());

        // Level 4 of rank 0 cannot level up further inside its rank and promotes instead.
        FighterData lastOfRank = Fighter(0, 4, 1000);
        Assert.False(lastOfRank.CanLevelUp());
        Assert.True(lastOfRank.CanPromote());
        Assert.Equal("Rank 2 Lv. 3", manager.GetReadableRankAndMetaLevel(7));

        // At rank 2, level 4 is the last level, so there is nothing to promote to.
        FighterData lastRank = Fighter(2, 4, 99999);
        Assert.True(manager.IsLastLevel(lastRank));
        Assert.False(lastRank.CanPromote());
    }

    [Fact]
    public void SkillsAreAddedLevelledAndLoaded()
    {
        FighterData data = Fighter(0, 0, 0);
        // Two AddOrLevelUpSkill calls add the passive skill and raise it to 2; AddNewSkill on a
        // skill already held leaves that level instead of setting 5.
        data.AddOrLevelUpSkill("IRON_SKIN", true);
        data.AddOrLevelUpSkill("IRON_SKIN", true);
        data.AddNewSkill("IRON_SKIN", true, 5);

        Assert.Equal(2, data.GetSkillLevel("IRON_SKIN", true));
        // The same id asked for with false gives 0.
        Assert.Equal(0, data.GetSkillLevel("IRON_SKIN", false));
        PassiveSkillSO skill = manager.LoadSkill(data.GetSkillAtIndex(0, true), true) as PassiveSkillSO;
        // The loaded skill's name key is the id with a SKILL_ prefix, and as a passive skill it is
        // not active.
        Assert.Equal("SKILL_IRON_SKIN", skill.nameKey);
        Assert.False(skill.IsActive());
    }

    [Fact]
    public void UnlocksDecideWhatTheFighterCanEquipAndTheLevelThatUnlocksThem()
    {
        FighterData data = Fighter(0, 0, 0);
        EquipableItemPrefab helmet = ItemPrefab("Items/Equipable/Helmet_R2");
        Assert.False(data.CanEquip(helmet));
        Assert.Equal(FighterManager.LEVELS_PER_RANK + 2, manager.GetUnlockLevel(1, UnlockTypes.Helmet, 0));

        // Raising the helmet unlock from 0 to 1 lets the rank 2 helmet be equipped; HasUnlock
        // checks the exact level, so level 0 no longer counts.
        data.AddOrUpgradeUnlock(UnlockTypes.Helmet, 0);
        data.AddOrUpgradeUnlock(UnlockTypes.Helmet, 1);
        Assert.True(data.CanEquip(helmet));
        Assert.True(data.IsNewUnlock(UnlockTypes.Helmet));
        Assert.True(data.HasUnlock(UnlockTypes.Helmet, 1));
        Assert.False(data.HasUnlock(UnlockTypes.Helmet, 0));
    }

    [Fact]
    public void ItemsInTheFighterInventoryAddTheirStats()
    {
        FighterData data = Fighter(0, 0, 0);
        FighterStats stats = new FighterStats();
        // A HEALTH bonus of 0.5 is passed in; with it, health totals 330 and damage 14.
        manager.InitializeFighterStats(stats, data, 0, new Dictionary<StatType, float> { { StatType.HEALTH, 0.5f } });
        Assert.Equal(14, stats.GetStat(StatType.DAMAGE).GetTotalIntValue());
        Assert.Equal(330, stats.GetStat(StatType.HEALTH).GetTotalIntValue());

        EquipableItemPrefab sword = ItemPrefab("Items/Equipable/Sword_R1");
        EquipableItemData item = new EquipableItemData(sword.infoPrefabPath);
        // The sword would add 6 damage, which IsFighterBetterEquipped returns; once it is equipped
        // and stats are rebuilt with no bonus, damage is 14 + 6 = 20.
        Assert.Equal(6, manager.IsFighterBetterEquipped(data, stats, sword.equipmentInfo, item));

        Assert.True(data.AddItem(item, SlotType.RightWeapon));
        Assert.Same(item, data.GetItem(SlotType.RightWeapon));
        manager.InitializeFighterStats(stats, data, 0, new Dictionary<StatType, float>());
        Assert.Equal(20, stats.GetStat(StatType.DAMAGE).GetTotalIntValue());

        data.RemoveItem(item);
        Assert.Null(data.GetItem(SlotType.RightWeapon));
    }

    [Fact]
    public void TrainingIsLostAtADeadlineFromTheLossTable()
    {
        FighterData data = Fighter(1, 0, 0);
        Assert.False(data.HasTrainingLost());

        // Training 2 at rank 1 gives a deadline 36 × 1.5 = 54 hours after the server time, from
        // the shipped loss table.
        data.training = 2;
        manager.ResetTrainingLost(data);
        Assert.True(data.HasTrainingLost());
        double hours = (data.GetTrainingLostDate() - TimeManager.Instance.GetServerTime()).TotalHours;
        Assert.Equal(36 * 1.5, hours, 3);

        // Removing the date clears the lost state again.
        data.RemoveTrainingLostDate();
        Assert.False(data.HasTrainingLost());
    }

    [Fact]
    public void JsonCopyKeepsTheSavedStateOnly()
    {
        FighterData data = Fighter(0, 2, 300);
        data.AddNewSkill("PIERCE", false);
        data.AddOrUpgradeUnlock(UnlockTypes.UtilSlot, 1);
        data.AddItem(new EquipableItemData("Items/Equipable/Spear_R1"), SlotType.RightWeapon);
        data.SetTrainingLostDate(new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc));

        // The copy keeps id, experience, relative level, skills, unlock levels, the item path and
        // the training date, but the unlock is no longer marked new.
        FighterData copy = data.CreateCopy();
        Assert.Equal(data.id, copy.id);
        Assert.Equal(300, copy.GetExp());
        Assert.Equal(2, copy.GetRelativeLevel());
        Assert.True(copy.SkillExist("PIERCE", false));
        Assert.Equal(1, copy.GetUnlockLevel(UnlockTypes.UtilSlot));
        Assert.False(copy.IsNewUnlock(UnlockTypes.UtilSlot));
        Assert.Equal("Items/Equipable/Spear_R1", copy.GetItem(SlotType.RightWeapon).objPath);
        Assert.Equal(data.GetTrainingLostDate(), copy.GetTrainingLostDate());
    }

    /// <summary>
    /// An item's definition prefab, as the host builds and registers it from its data.
    /// </summary>
    private static EquipableItemPrefab ItemPrefab(string _path)
    {
        // The item's JSON asset is read into a new component, then its object is registered under
        // the same path, so later loads by that path find it.
        EquipableItemPrefab prefab = new GameObject(_path).AddComponent<EquipableItemPrefab>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>(_path).text, prefab);
        Resources.Register(_path, prefab.gameObject);
        return prefab;
    }
}
