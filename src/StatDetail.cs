using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stat row: icon, name and value, and the stat's bonus when it has one.
/// </summary>
public class StatDetail : MonoBehaviour
{
    public Image icon;
    public Text nameTxt;
    public Text valueTxt;
    public Text bonusTxt;
    public StatType statType;

    /// <summary>
    /// A whole number, or with _asPercentage a fraction shown as a percentage: 0.15 reads "15%".
    /// </summary>
    public void Initialize(Sprite _icon, StatType _statType, float _value, bool _asPercentage)
    {
        icon.sprite = _icon;
        statType = _statType;
        nameTxt.text = RebornLocalization.Get(_statType.ToString());
        valueTxt.text = _asPercentage ? Mathf.RoundToInt(_value * 100f) + "%" : ((int)_value).ToString();
        bonusTxt.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the stat's bonus from _bonus (a fraction: 0.1 reads "+10%") when there is one.
    /// </summary>
    public void SetBonusIfAvailable(Dictionary<StatType, float> _bonus)
    {
        float bonus;
        if (_bonus != null && _bonus.TryGetValue(statType, out bonus) && bonus > 0f)
        {
            bonusTxt.text = "+" + Mathf.RoundToInt(bonus * 100f) + "%";
            bonusTxt.gameObject.SetActive(true);
        }
    }
}
