using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What forging an item once more gives: the gain of its main stat at the next forge level.
/// </summary>
public class FENLAREXForgeItemDetailBar : MonoBehaviour
{
    public Text gainTxt;

    /// <summary>
    /// Example: a main stat of 6 plus 1.5 a forge level reads "Damage +1.5". Nothing shows at the
    /// highest forge level.
    /// </summary>
    public void Initialize(EquipableItemData _item, EquipableItemPrefab _prefab)
    {
        FighterStatModifierSO.SerializableFighterStatModifier stat = _prefab.equipmentInfo.GetMainStat();
        int level = _item.GetForgeLevel();
        if (stat == null || level >= _prefab.equipmentInfo.maxForgeLevel)
        {
            Clean();
            return;
        }
        float gain = stat.GetValue(level + 1) - stat.GetValue(level);
        string value = stat.isAdditive ? gain.ToString("0.#", CultureInfo.InvariantCulture) : Mathf.RoundToInt(gain * 100f) + "%";
        gainTxt.text = RebornLocalization.Get("FORGE_NEXT_GAIN", RebornLocalization.Get(stat.GetStatType().ToString()), value);
        gameObject.SetActive(true);
    }

    public void Clean()
    {
        gainTxt.text = string.Empty;
        gameObject.SetActive(false);
    }
}
