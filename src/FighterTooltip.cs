/*
 * Fills a fighter panel from whichever source component sits on the target. An in-combat name tag
 * or life bar reads the live fighter and the current match's enemy stat bonus. A
 * FighterTooltipButton carries preset data instead. Show runs the base animated show first, then
 * writes labels, clones stat and skill rows from hidden templates and toggles the weapon slots by
 * the class's hand type. Slot contents are filled later in ScaleAnimaitonEnded, once the pop-in
 * ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hold-to-show panel for one fighter with power, name, rank, main stats, skills and gear slots.
/// Every row it spawns is kept in garbage and destroyed when the panel hides.
/// </summary>
public class FighterTooltip : FENLAREXTooltip
{
    public Text powerLabel;
    public Text nameLabel;
    public Text rankAndLevel;
    public FighterStatSO[] mainStats;
    public StatDetail statDetailTemplate;
    public SkillInfo skillInfoTemplate;
    public FighterDetailSlot rightSlot;
    public FighterDetailSlot leftSlot;
    public FighterDetailSlot helmetSlot;
    public FighterDetailSlot util1Slot;
    public FighterDetailSlot util2Slot;
    public GameObject skillsHeader;
    public GameObject skillsContent;
    public Image classIcon;

    /// <summary>
    /// Kept from the last Show so ScaleAnimaitonEnded, which runs after it, can fill the gear slots
    /// from the same fighter.
    /// </summary>
    private FighterData fighterData;
    private int power;
    private Dictionary<StatType, float> fighterStatBonus;
    private List<GameObject> garbage = new List<GameObject>();
    private FighterStats stats;

    public override Tooltip Show(RectTransform _target, Vector2 _offset, ToolTipManager.TOOLTIP_POSITION _toolTipPosition, Action _doAnimation)
    {
        // The base show comes first, so this panel is already active and recorded as the last
        // opened one before its rows are added.
        Tooltip toolTip = base.Show(_target, _offset, _toolTipPosition, _doAnimation);

        FighterNameInfo fighterNameInfo = _target.GetComponent<FighterNameInfo>();
        FighterTooltipButton fighterTooltipButton = _target.GetComponent<FighterTooltipButton>();
        LifeBar lifeBar = _target.GetComponent<LifeBar>();

        // Sources are checked in this order: name tag, preset button, life bar. The first one
        // found supplies every value.
        if(fighterNameInfo != null)
        {
            fighterData = fighterNameInfo.Fighter.Data;
            power = fighterNameInfo.Fighter.GetEnemyMissionPower();
            // Both combat sources take the stat bonus from the current match's enemy info, so rows
            // show that bonus next to the live stats.
            fighterStatBonus = CombatManager.Instance.MatchSnapshot.enemyInfo.fighterStatBonus;
            stats = fighterNameInfo.Fighter.MyStats;
        }
        else if(fighterTooltipButton != null)
        {
            fighterData = fighterTooltipButton.fighterData;
            power = fighterTooltipButton.power;
            fighterStatBonus = fighterTooltipButton.fighterStatBonus;
            stats = fighterTooltipButton.fighterStats;
        }
        else if(lifeBar != null)
        {
            fighterData = lifeBar.Fighter.Data;
            power = lifeBar.Fighter.GetEnemyMissionPower();
            fighterStatBonus = CombatManager.Instance.MatchSnapshot.enemyInfo.fighterStatBonus;
            stats = lifeBar.Fighter.MyStats;
        }

        // Returns null if fighterData is still unset after the lookups.
        if(fighterData == null)
            return null;

        powerLabel.text = Mathf.RoundToInt(power).ToString();
        nameLabel.text = fighterData.name;

        classIcon.sprite = FighterManager.Instance.GetClassSprite(fighterData.type);

        #region RANK
        int metaLvl = 0;
        // For AI fighters a nonzero metalevelReference overrides the computed level. For example,
        // a reference of 12 shows rank and level for 12 whatever GetMetaLevel(false) returns, and
        // a reference of 0 falls back to GetMetaLevel(false).
        if(fighterData.isAI)
        {
            metaLvl = fighterData.metalevelReference == 0
                ? fighterData.GetMetaLevel(false)
                : fighterData.metalevelReference;
        }
        else
        {
            metaLvl = fighterData.GetMetaLevel(false);
        }
        rankAndLevel.text = FighterManager.Instance.GetReadableRankAndMetaLevel(metaLvl);
        #endregion

        #region STATS

        // The template is switched on only while cloning, so the copies come out active. It is
        // hidden again afterwards so it never shows as a row itself.
        statDetailTemplate.gameObject.SetActive(true);

        foreach(FighterStatSO _mainStat in mainStats)
        {
            FighterStats.StatEntry entry = stats.GetStat(_mainStat.statType);
            // The cast truncates toward zero: a total of 9.8 shows as 9. Any total between -1 and
            // 1 becomes 0 and gets no row.
            int value = (int)entry.GetTotalValue();
            if(value == 0)
            {
                continue;
            }

            StatDetail statDetail = UnityEngine.Object.Instantiate(statDetailTemplate);
            // Passing false keeps the template's local layout, so each copy sits in the template's
            // own container.
            statDetail.transform.SetParent(statDetailTemplate.transform.parent, false);

            statDetail.Initialize(_mainStat.sprite, _mainStat.statType, value, false);
            statDetail.SetBonusIfAvailable(fighterStatBonus);
            garbage.Add(statDetail.gameObject);
        }

        statDetailTemplate.gameObject.SetActive(false);

        #endregion

        #region SKILLS
        skillInfoTemplate.gameObject.SetActive(true);
        int totalSkillsFound = 0;

        // Active skills are cloned before the load check, so the row of a skill that fails to load
        // is destroyed again. Passive skills are checked first and are cloned only if they load
        // and are not silent.
        foreach(KeyValuePair<string, int> kvp in fighterData.activeSkills)
        {
            SkillInfo skillInfo = UnityEngine.Object.Instantiate(skillInfoTemplate);
            skillInfo.transform.SetParent(skillInfoTemplate.transform.parent, false);

            int skillLevel = fighterData.GetSkillLevel(kvp.Key, false);
            SkillScriptableObject skill = FighterManager.Instance.LoadSkill(kvp.Key, false);
            if(skill == null)
            {
                Destroy(skillInfo.gameObject);
                continue;
            }

            skillInfo.Initialize(skill, skillLevel);
            garbage.Add(skillInfo.gameObject);
            totalSkillsFound++;
        }

        foreach(KeyValuePair<string, int> kvp in fighterData.passiveSkills)
        {
            PassiveSkillSO skill = FighterManager.Instance.LoadSkill(kvp.Key, true) as PassiveSkillSO;
            if(skill == null)
            {
                continue;
            }

            if(skill.silently == true)
            {
                continue;
            }

            SkillInfo skillInfo = UnityEngine.Object.Instantiate(skillInfoTemplate);
            skillInfo.transform.SetParent(skillInfoTemplate.transform.parent, false);

            int skillLevel = fighterData.GetSkillLevel(kvp.Key, true);
            skillInfo.Initialize(skill, skillLevel);
            garbage.Add(skillInfo.gameObject);
            totalSkillsFound++;
        }

        skillInfoTemplate.gameObject.SetActive(false);

        // The skills header and content show only if at least one active or passive row was made.
        if(totalSkillsFound > 0)
        {
            skillsHeader.gameObject.SetActive(true);
            skillsContent.gameObject.SetActive(true);
        }
        else
        {
            skillsHeader.gameObject.SetActive(false);
            skillsContent.gameObject.SetActive(false);
        }

        #endregion

        #region ITEMS
        // A RIGHT_ONLY type hides the left slot and a LEFT_ONLY type hides the right one. Any
        // other type shows both.
        WeaponCatchingTypes catchingType = FighterManager.Instance.GetCatchingType(fighterData.type);
        if(catchingType == WeaponCatchingTypes.RIGHT_ONLY)
        {
            leftSlot.gameObject.SetActive(false);
        }
        else
        {
            leftSlot.gameObject.SetActive(true);
        }

        if(catchingType == WeaponCatchingTypes.LEFT_ONLY)
        {
            rightSlot.gameObject.SetActive(false);
        }
        else
        {
            rightSlot.gameObject.SetActive(true);
        }

        #endregion

        return toolTip;
    }

    /// <summary>
    /// The base class calls HideAnimaitonEnded only on the animated path, so the immediate hide
    /// calls it here to free the rows.
    /// </summary>
    public override void Hide(bool _withAnimation)
    {
        base.Hide(_withAnimation);
        if(!_withAnimation)
            HideAnimaitonEnded();
    }

    /// <summary>
    /// Runs after the animated hide, or at once on a hide without animation. It drops this Show's
    /// rows so the next Show starts from the templates alone.
    /// </summary>
    public override void HideAnimaitonEnded()
    {
        base.HideAnimaitonEnded();

        for(int i = 0; i < garbage.Count; i++)
        {
            Destroy(garbage[i]);
        }

        garbage.Clear();

        // Only the two weapon slots are closed here; the helmet and utility slots are left as they
        // are.
        rightSlot.Close();
        leftSlot.Close();
    }

    /// <summary>
    /// Runs after the pop-in, so gear appears once the panel is at full size. It uses the
    /// fighterData stored by the preceding Show.
    /// </summary>
    public override void ScaleAnimaitonEnded()
    {
        base.ScaleAnimaitonEnded();

        WeaponCatchingTypes catchingType = FighterManager.Instance.GetCatchingType(fighterData.type);

        EquipableItemData leftWeapon;
        // Each weapon slot is filled only in the case where Show left it active, with 0 passed as
        // its unlock level.
        if(catchingType != WeaponCatchingTypes.RIGHT_ONLY)
        {
            leftWeapon = fighterData.GetItem(SlotType.LeftWeapon);
            leftSlot.Initialize(leftWeapon, 0);
        }

        EquipableItemData rightWeapon;
        if(catchingType != WeaponCatchingTypes.LEFT_ONLY)
        {
            rightWeapon = fighterData.GetItem(SlotType.RightWeapon);
            rightSlot.Initialize(rightWeapon, 0);
        }

        // Unlock levels are looked up from the fighter's starting rank, not its current meta
        // level.
        int rank = fighterData.initialRank;
        int lvl = FighterManager.Instance.GetUnlockLevel(rank, UnlockTypes.Helmet, 0);
        bool unlocked = fighterData.HasUnlock(UnlockTypes.Helmet, 0);
        EquipableItemData helmet = fighterData.GetItem(SlotType.Head);

        helmetSlot.Initialize(helmet, lvl, unlocked);

        lvl = FighterManager.Instance.GetUnlockLevel(rank, UnlockTypes.UtilSlot, 0);
        // Both utility slots use one unlock entry, checked with index -1, plus the fighter's
        // UtilSlot unlock level. A level of 0 opens slot 1 only, since 0 >= 0 holds and 0 >= 1
        // does not. A level of 1 or more opens both.
        unlocked = fighterData.HasUnlock(UnlockTypes.UtilSlot, -1) && fighterData.GetUnlockLevel(UnlockTypes.UtilSlot) >= 0;
        EquipableItemData util1 = fighterData.GetItem(SlotType.Utility1);

        util1Slot.Initialize(util1, lvl, unlocked);

        lvl = FighterManager.Instance.GetUnlockLevel(rank, UnlockTypes.UtilSlot, 1);
        unlocked = fighterData.HasUnlock(UnlockTypes.UtilSlot, -1) && fighterData.GetUnlockLevel(UnlockTypes.UtilSlot) >= 1;
        EquipableItemData util2 = fighterData.GetItem(SlotType.Utility2);

        util2Slot.Initialize(util2, lvl, unlocked);
    }
}
