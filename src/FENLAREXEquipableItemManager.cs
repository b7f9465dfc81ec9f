using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the equipable items' definitions and builds their models.
/// </summary>
public class FENLAREXEquipableItemManager : MonoBehaviour
{
    public static FENLAREXEquipableItemManager Instance;

    /// <summary>
    /// Items the user got and has not seen yet; opening the armory sees them all.
    /// </summary>
    public static List<GenericItemData> volatileItems = new List<GenericItemData>();

    /// <summary>
    /// The colour of each rarity, R1..R5.
    /// </summary>
    public Color[] rarityColors = { Color.white, Color.green, Color.blue, Color.magenta, Color.yellow };

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Weapons, shields, utilities and helmets: everything a fighter wears, not scrap.
    /// </summary>
    public static bool IsWeaponUtilOrHelmet(EquipableType _type)
    {
        return _type != EquipableType.NONE && _type != EquipableType.SCRAP;
    }

    /// <summary>
    /// The definition prefab at that Resources path, or null.
    /// </summary>
    public EquipableItemPrefab GetItemPrefabObjectData(string _objPath)
    {
        return Resources.Load<EquipableItemPrefab>(_objPath);
    }

    public Color GetColorForRarity(Rarity _rarity)
    {
        return rarityColors[(int)_rarity];
    }

    /// <summary>
    /// The item's model in the scene: a copy of its model prefab, or for a 2D item a sprite of its
    /// texture. Null when the definition or the model is missing.
    /// </summary>
    public EquipableItem CreateItem(EquipableItemData _item)
    {
        EquipableItemPrefab prefab = GetItemPrefabObjectData(_item.objPath);
        if (prefab == null)
        {
            return null;
        }

        EquipableItem item;
        if (prefab.equipmentInfo.is2D)
        {
            item = new GameObject(prefab.name).AddComponent<EquipableItem>();
            item.gameObject.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(prefab.equipmentInfo.model.path);
        }
        else
        {
            EquipableItem model = Resources.Load<EquipableItem>(prefab.equipmentInfo.model.path);
            if (model == null)
            {
                return null;
            }
            item = Instantiate(model);
        }
        item.itemPrefab = prefab;
        return item;
    }

    /// <summary>
    /// Builds the model on a later frame and hands it to _onLoaded (null when it fails). It runs
    /// at once with _start, otherwise when the caller starts it. A given _name names the model.
    /// </summary>
    public SmartCoroutine CreateItemAsync(EquipableItemData _item, Action<EquipableItem> _onLoaded, bool _start = false, string _name = null)
    {
        SmartCoroutine coroutine = new SmartCoroutine(this, CreateItemLater(_item, _onLoaded, _name));
        if (_start)
        {
            coroutine.Start();
        }
        return coroutine;
    }

    private IEnumerator CreateItemLater(EquipableItemData _item, Action<EquipableItem> _onLoaded, string _name)
    {
        yield return null;
        EquipableItem item = CreateItem(_item);
        if (item != null && !string.IsNullOrEmpty(_name))
        {
            item.name = _name;
        }
        _onLoaded(item);
    }
}
