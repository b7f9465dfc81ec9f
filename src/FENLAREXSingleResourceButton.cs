using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A buy or sell button for one amount of one resource. Buying takes the amount; a shortfall is
/// offered for hard coins first. Selling gives the amount. The result is (done, hard coins spent).
/// The context names the purchase for the callers' records.
/// </summary>
public class FENLAREXSingleResourceButton : MonoBehaviour
{
    private static readonly string NOT_ENOUGH_KEY = "BUY_RESOURCES_MESSAGE";

    public RebornButton button;
    public Text label;
    public Text costText;

    private FENLAREXResourcesCollection cost;
    private Action<bool, int> onResult;
    private bool isBuying;

    void Awake()
    {
        button.OnClickEvent += HandleOnClick;
    }

    public void Initialize(FENLAREXResourcesCollection _cost, string _context, Action<bool, int> _onResult, bool _isBuying)
    {
        cost = _cost;
        onResult = _onResult;
        isBuying = _isBuying;
        label.text = RebornLocalization.Get(_isBuying ? "_BUY" : "_SELL");
        costText.text = RebornLocalization.Get("_" + _cost.type) + " " + _cost.quantity;
    }

    private void HandleOnClick(GameObject _source)
    {
        if (!isBuying)
        {
            FENLAREXResourcesManager.Instance.TryAdd(cost.type, cost.quantity, transform, true);
            onResult(true, 0);
            return;
        }
        ResourcesCollection<ResourceTypes> diff = FENLAREXResourcesManager.Instance.GetResourcesDiff(cost);
        if (ResourcesCollection<ResourceTypes>.AllPositives(diff))
        {
            Pay(cost.type == ResourceTypes.HARD_COIN ? cost.quantity : 0);
            return;
        }
        FENLAREXBuyHardWindow.Instance.Open(NOT_ENOUGH_KEY, (_paid) =>
        {
            if (_paid)
            {
                Pay(FENLAREXBuyHardWindow.Instance.hardButton.TotalHardCost);
            }
            else
            {
                onResult(false, 0);
            }
        }, diff);
    }

    private void Pay(int _hardCoins)
    {
        FENLAREXResourcesManager.Instance.TrySubstract(cost, transform);
        onResult(true, _hardCoins);
    }
}
