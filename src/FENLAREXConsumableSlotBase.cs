using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A slot showing one consumable: its picture, taken while the slot is in view, its value and an
/// info button that opens the consumable's details.
/// </summary>
public class FENLAREXConsumableSlotBase : FENLAREXSlotUI
{
    public Thumbnail icon;
    public Text value;
    public RebornButton infoButton;
    /// <summary>
    /// The reason shown on a consumable that can't be used.
    /// </summary>
    public Text disabledTxt;

    public ConsumableItemPrefab itemInfoPrefab;
    public ConsumableItemData Item { get; set; }

    private SmartCoroutine iconCoroutine;

    /// <summary>
    /// Shows _item; its picture follows the slot coming in and out of view.
    /// </summary>
    public void Initialize(ConsumableItemData _item)
    {
        Item = _item;
        itemInfoPrefab = FENLAREXConsumableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);
        value.text = itemInfoPrefab.GetConsumableItemDefinition().GetFormattedValue();
        disabledTxt.gameObject.SetActive(false);
        icon.onShow += ShowIcon;
        icon.onHide += RemoveIcon;
    }

    void OnDestroy()
    {
        icon.onShow -= ShowIcon;
        icon.onHide -= RemoveIcon;
    }

    /// <summary>
    /// Shows the consumable's 2D picture, or takes one of its model.
    /// </summary>
    public void ShowIcon()
    {
        RemoveIcon();
        ConsumableItemDefinition definition = itemInfoPrefab.GetConsumableItemDefinition();
        if (definition.is2D)
        {
            icon.TakeSnapshot(Resources.Load<Texture2D>(definition.model.path), 1f);
            return;
        }
        iconCoroutine = FENLAREXConsumableItemManager.Instance.CreateItemAsync(Item, delegate(ConsumableItem _model)
        {
            iconCoroutine = null;
            if (_model != null)
            {
                icon.TakeSnapshot(Item.objPath, _model.gameObject, "DEFAULT_SLOT", false, default(Vector2), false);
            }
        });
        iconCoroutine.Start();
    }

    private void RemoveIcon()
    {
        if (iconCoroutine != null)
        {
            iconCoroutine.Kill();
            iconCoroutine = null;
        }
        icon.DestroyThumbnail();
    }

    /// <summary>
    /// Greys the consumable out, with the reason _key when there is one.
    /// </summary>
    public void DisableConsumable(string _key, Color _color)
    {
        value.color = _color;
        disabledTxt.text = string.IsNullOrEmpty(_key) ? string.Empty : RebornLocalization.Get(_key);
        disabledTxt.gameObject.SetActive(!string.IsNullOrEmpty(_key));
    }

    /// <summary>
    /// Opens the consumable's details.
    /// </summary>
    public virtual void HandleInfoButtonClicked(GameObject _source)
    {
        CityHud.Instance.itemWindow.Open(Item);
    }
}
