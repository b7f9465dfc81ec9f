using UnityEngine.UI;

/// <summary>
/// Pop-up telling that a booster of the same kind is already on.
/// </summary>
public class FENLAREXStorehouseConflictWindow : FENLAREXWindow
{
    public Text messageTxt;

    public void Open(ConsumableBoosterPrefab _booster)
    {
        base.Open();
        messageTxt.text = RebornLocalization.Get("BOOSTER_CONFLICT", RebornLocalization.Get(_booster.GetConsumableItemDefinition().itemKey));
    }
}
