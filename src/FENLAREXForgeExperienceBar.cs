using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// How far an item is forged: its forge level out of the highest one.
/// </summary>
public class FENLAREXForgeExperienceBar : MonoBehaviour
{
    public Slider bar;
    public Text levelTxt;

    public void Initialize(EquipableItemData _item, ForgeWeaponSO _forgeData)
    {
        Show(_item.GetForgeLevel(), GetMaxForgeLevel(_item));
    }

    /// <summary>
    /// After forging _item from _oldLevel with the _secondary items: the bar shows the new level.
    /// </summary>
    public void Initialize(EquipableItemData _item, int _oldLevel, List<EquipableItemData> _secondary, ForgeWeaponSO _forgeData)
    {
        Show(_item.GetForgeLevel(), GetMaxForgeLevel(_item));
    }

    /// <summary>
    /// A full bar that reads the highest forge level.
    /// </summary>
    public void InitializeAtMaxLevel(EquipableItemData _item, ForgeWeaponSO _forgeData)
    {
        bar.value = 1f;
        levelTxt.text = RebornLocalization.Get("FORGE_MAX_LEVEL");
    }

    private void Show(int _level, int _maxLevel)
    {
        bar.value = (float)_level / _maxLevel;
        levelTxt.text = RebornLocalization.Get("FORGE_LEVEL", _level.ToString(), _maxLevel.ToString());
    }

    private static int GetMaxForgeLevel(EquipableItemData _item)
    {
        return FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath).equipmentInfo.maxForgeLevel;
    }
}
