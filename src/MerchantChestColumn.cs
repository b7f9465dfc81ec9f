using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One chest of the merchant window: its name, level and cost; a tap previews it.
/// </summary>
public class MerchantChestColumn : MonoBehaviour
{
    public MerchantRewardGenerator chestRewardGenerator;
    public CustomLocalization chestName;
    public Text chestLevel;
    public Text cost;
    public RebornButton previewButton;
    /// <summary>
    /// The panel's button on a token cost, if the column has one: it names the cost's token.
    /// </summary>
    public SpecialResourceTooltipButton costTooltip;

    /// <summary>
    /// Shows the chest at the gladiators' current level.
    /// </summary>
    public void Initialize()
    {
        chestName.SetKey(chestRewardGenerator.GetChestNameKey());
        chestLevel.text = RebornLocalization.Get("CHEST_LEVEL", (chestRewardGenerator.GetChestLevel() + 1).ToString());
        FENLAREXResourcesCollection[] chestCost = chestRewardGenerator.GetChestCost();
        cost.text = RebornLocalization.Get("_" + chestCost[0].type) + " " + chestCost[0].quantity;
        if (costTooltip != null)
        {
            costTooltip.resourceType = chestCost[0].type;
        }
        // The window opens again when one stacked above it closes, so the handler is not doubled.
        previewButton.OnClickEvent -= OnPreviewClicked;
        previewButton.OnClickEvent += OnPreviewClicked;
    }

    public void OnCloseWindow()
    {
        previewButton.OnClickEvent -= OnPreviewClicked;
    }

    private void OnPreviewClicked(GameObject _source)
    {
        CityHud.Instance.merchantPreviewWindow.Open(chestRewardGenerator, false, null);
    }
}
