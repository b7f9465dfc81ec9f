using System;
using System.Collections.Generic;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pays for time and resources with hard coins. The price is one hard coin for every
/// secondsPerHardCoin of time (started) and for every resourcesPerHardCoin of each resource
/// (started), shortfalls counted by their size. Without enough hard coins a tap opens the
/// hard-coin shop and reports nothing, so the action waits.
/// </summary>
public class FENLAREXBuyHardButton : MonoBehaviour
{
    public RebornButton buyHardButton;
    public Text priceText;
    public float secondsPerHardCoin = 60f;
    public int resourcesPerHardCoin = 50;

    /// <summary>
    /// The price shown; 0 when there is nothing to pay.
    /// </summary>
    public int TotalHardCost { get; private set; }

    private string context;
    private Action<bool> onResult;

    /// <summary>
    /// Hooked here, before any window hooks the same button, so the payment is reported first.
    /// </summary>
    void Awake()
    {
        buyHardButton.OnClickEvent += HandleOnClick;
    }

    /// <summary>
    /// Prices _seconds and the quantities of _resources. _nameKey and _activeTasks name what is
    /// bought for the callers' own records; they do not change the price.
    /// </summary>
    public void Initialize(float _seconds, string _nameKey, string _context, Action<bool> _onResult, List<Task<TaskTypes>> _activeTasks = null, params ResourcesCollection<ResourceTypes>[] _resources)
    {
        context = _context;
        onResult = _onResult;
        TotalHardCost = Mathf.CeilToInt(_seconds / secondsPerHardCoin);
        for (int i = 0; i < _resources.Length; i++)
        {
            TotalHardCost += Mathf.CeilToInt(Mathf.Abs(_resources[i].quantity) / (float)resourcesPerHardCoin);
        }
        priceText.text = TotalHardCost.ToString();
    }

    public void Initialize(string _nameKey, string _context, Action<bool> _onResult, ResourcesCollection<ResourceTypes>[] _resources)
    {
        Initialize(0f, _nameKey, _context, _onResult, null, _resources);
    }

    private void HandleOnClick(GameObject _source)
    {
        FENLAREXResourcesCollection price = new FENLAREXResourcesCollection(ResourceTypes.HARD_COIN, TotalHardCost);
        if (!ResourcesCollection<ResourceTypes>.AllPositives(FENLAREXResourcesManager.Instance.GetResourcesDiff(price)))
        {
            GladiatorShopWindows.Instance.Open(context, true);
            return;
        }
        FENLAREXResourcesManager.Instance.TrySubstract(price, transform);
        onResult(true);
    }
}
