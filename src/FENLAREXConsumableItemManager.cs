using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Finds the consumables' definitions and builds their models.
/// </summary>
public class FENLAREXConsumableItemManager : MonoBehaviour
{
    public static FENLAREXConsumableItemManager Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The definition prefab at that Resources path, or null.
    /// </summary>
    public ConsumableItemPrefab GetItemPrefabObjectData(string _objPath)
    {
        return GetConsumablePrefab<ConsumableItemPrefab>(_objPath);
    }

    /// <summary>
    /// The definition prefab at that path as T (a booster's is a ConsumableBoosterPrefab), or null.
    /// </summary>
    public T GetConsumablePrefab<T>(string _objPath) where T : ConsumableItemPrefab
    {
        return Resources.Load<T>(_objPath);
    }

    /// <summary>
    /// Builds the consumable's model (a copy of its model prefab) on a later frame, once the caller
    /// starts it, and hands it to _onLoaded (null when it is missing).
    /// </summary>
    public SmartCoroutine CreateItemAsync(ConsumableItemData _item, Action<ConsumableItem> _onLoaded)
    {
        return new SmartCoroutine(this, CreateItemLater(_item, _onLoaded));
    }

    private IEnumerator CreateItemLater(ConsumableItemData _item, Action<ConsumableItem> _onLoaded)
    {
        yield return null;
        ConsumableItemPrefab prefab = GetItemPrefabObjectData(_item.objPath);
        ConsumableItem model = prefab != null ? Resources.Load<ConsumableItem>(prefab.GetConsumableItemDefinition().model.path) : null;
        _onLoaded(model != null ? Instantiate(model) : null);
    }
}
