using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A grid slot showing one equipable item: its picture, which it takes while the slot is in view,
/// and an info button that opens the item's details.
/// </summary>
public class FENLAREXItemSlotBase : FENLAREXSlotUI
{
    public Thumbnail icon;
    /// <summary>
    /// The main stat's value and icon, and the badge of an item with more than one stat.
    /// </summary>
    public Text value;
    public Image statImg;
    public Image isEspecial;
    public RebornButton infoButton;
    /// <summary>
    /// The reason shown on an item the fighter can't use.
    /// </summary>
    public Text disabledTxt;

    public EquipableItemPrefab itemInfoPrefab;
    public EquipableItemData Item { get; set; }

    private SmartCoroutine iconCoroutine;

    void Awake()
    {
        infoButton.OnClickEvent += HandleInfoButtonClicked;
    }

    /// <summary>
    /// Shows _item; its picture follows the slot coming in and out of view.
    /// </summary>
    public void Initialize(EquipableItemData _item)
    {
        Item = _item;
        itemInfoPrefab = FENLAREXEquipableItemManager.Instance.GetItemPrefabObjectData(_item.objPath);
        disabledTxt.gameObject.SetActive(false);
        icon.onShow += ShowIcon;
        icon.onHide += RemoveCoroutine;
    }

    /// <summary>
    /// Takes the item's picture from its model, built on a later frame.
    /// </summary>
    public void ShowIcon()
    {
        RemoveCoroutine();
        iconCoroutine = FENLAREXEquipableItemManager.Instance.CreateItemAsync(Item, delegate(EquipableItem _model)
        {
            iconCoroutine = null;
            if (_model == null)
            {
                return;
            }
            if (_model.itemPrefab.equipmentInfo.is2D)
            {
                icon.TakeSnapshot(_model.GetComponent<SpriteRenderer>().sprite.texture, 1f);
                Destroy(_model.gameObject);
            }
            else
            {
                icon.TakeSnapshot(Item.objPath, _model.gameObject, "DEFAULT_SLOT", false, default(Vector2), false);
            }
        }, true);
    }

    /// <summary>
    /// Stops a picture being taken and drops the one shown.
    /// </summary>
    public void RemoveCoroutine()
    {
        if (iconCoroutine != null)
        {
            iconCoroutine.Kill();
            iconCoroutine = null;
        }
        icon.DestroyThumbnail();
    }

    /// <summary>
    /// Greys the item out with the reason _key, which gets the rank the item needs.
    /// </summary>
    public void DisableWeapon(string _key, Color _color)
    {
        disabledTxt.text = RebornLocalization.Get(_key, (itemInfoPrefab.equipmentInfo.minimumRankForEquip + 1).ToString());
        disabledTxt.color = _color;
        disabledTxt.gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens the item's details.
    /// </summary>
    public virtual void HandleInfoButtonClicked(GameObject _source)
    {
        CityHud.Instance.itemWindow.Open(Item);
    }
}
