/*
 * An overlay listing the inventory's consumables for one fighter. Open shows it, optionally clears
 * the previous fighter's slots and calls AddItems. AddItems aborts with an error when there is
 * nothing but boosters; otherwise it creates usable slots, sorts them, appends unusable ones and
 * moves all of them into the scroll content. Close tears the slots down and raises onOpenClose.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FighterDetailConsumablesOverlay : MonoBehaviour
{
    public delegate void OnOpenCloseEvent();

    public static OnOpenCloseEvent onOpenClose;

    public FighterDetailConsumableSelect defaultItem;
    public RebornButton closeBtn;
    public ScrollFitter scrollFitter;
    public int thumbnailsToShowOnOpen;
    public Transform scrollRect;
    public Text itemTypeTxt;

    public List<FighterDetailConsumableSelect> itemsList = new List<FighterDetailConsumableSelect>();
    private RectTransform rectTransform;

    int shownThumbnails = 0;

    void OnEnable()
    {
        closeBtn.OnClickEvent += OnCloseTouch;
    }

    void OnDisable()
    {
        closeBtn.OnClickEvent -= OnCloseTouch;
    }

    void OnCloseTouch(GameObject _source)
    {
        Close();
    }

    public bool Open(CityFighter _fighter, bool changingFighter = false)
    {
        gameObject.SetActive(true);

        // Without changingFighter, slots already in itemsList are not removed before new ones are
        // added.
        if (changingFighter) { RemoveItems(); }

        Initialize();
        scrollRect.localPosition = new Vector3(0, 0, 0);
        itemTypeTxt.text = RebornLocalization.Get("SELECT_ITEM");
        return AddItems(_fighter, _fighter.GladiatorStats, _fighter.Data, true);
    }

    public bool AddItems(CityFighter _fighter, FighterStats _fighterStats, FighterData _fighterData, bool init = false)
    {
        List<ConsumableItemData> allItems = GameFSM.gameData.inventoryConsumable.GetAllItems(true);

        // && binds tighter than ||, so on an initial fill this fires when the inventory is empty
        // or holds only boosters. Calls with init false never abort here.
        if (allItems.Count == 0 && init != false || (allItems.Count > 0 && init != false && CheckBoostersInAllItemsList(allItems)))
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("NO_CONSUMABLES_ERROR"), true);
            Close();
            return false;
        }

        List<ConsumableItemData> equipableItems = new List<ConsumableItemData>();
        List<ConsumableItemData> nonEquipableItems = new List<ConsumableItemData>();

        foreach (ConsumableItemData item in allItems)
        {
            ConsumableItemPrefab itemPrefab = FENLAREXConsumableItemManager.Instance.GetConsumablePrefab<ConsumableItemPrefab>(item.objPath);
            // Boosters are never listed.
            if (itemPrefab.GetConsumableItemDefinition().type == ConsumableType.BOOSTER)
            {
                continue;
            }

            if (string.IsNullOrEmpty(itemPrefab.CanBeUsed(_fighter)))
            {
                equipableItems.Add(item);
            }
            else
            {
                nonEquipableItems.Add(item);
            }
        }

        defaultItem.gameObject.SetActive(true);

        foreach (ConsumableItemData item in equipableItems)
        {
            InsertItem(item, _fighter, _fighterStats, _fighterData, true);
        }

        // Sorts every slot in itemsList ascending by Type, then LootMetaLevel, then Rarity. For
        // example, two slots of type 1 with levels 3 and 2 put level 2 first. List.Sort is not
        // stable, so slots with equal keys may change order.
        itemsList.Sort((x, y) =>
        {
            if (x.Type == y.Type)
            {
                if (x.LootMetaLevel.Equals(y.LootMetaLevel))
                {
                    return x.Rarity - y.Rarity;
                }
                return x.LootMetaLevel - y.LootMetaLevel;
            }

            return x.Type - y.Type;
        });

        // Unusable items are added after the sort, so in this call they follow the sorted usable
        // ones in inventory order.
        foreach (ConsumableItemData item in nonEquipableItems)
        {
            InsertItem(item, _fighter, _fighterStats, _fighterData, false);
        }

        defaultItem.gameObject.SetActive(false);

        // The clones are made without a parent, and reparenting them in list order here sets their
        // order in the scroll content.
        for (int i = 0; i < itemsList.Count; i++)
        {
            itemsList[i].transform.SetParent(scrollRect, false);
        }

        return true;
    }

    void Initialize()
    {
        // Caches the RectTransform once, and later calls return at once.
        if (rectTransform != null) return;
        rectTransform = transform as RectTransform;
    }

    public void Close()
    {
        // Returns early when the overlay is already hidden, so onOpenClose is raised only for an
        // actual close.
        if (!gameObject.activeSelf) return;
        RemoveItems();

        Initialize();
        gameObject.SetActive(false);

        if (onOpenClose != null) onOpenClose();
    }

    void InsertItem(ConsumableItemData _item, CityFighter _fighter, FighterStats _fighterStats, FighterData _fighterData, bool isEquipable)
    {
        FighterDetailConsumableSelect item = Instantiate(defaultItem);
        item.name = _item.objPath;
        item.Initialize(_item, _fighter, _fighterStats, _fighterData, isEquipable);

        item.icon.enabled = false;
        item.icon.enabled = true;
        // Only the first thumbnailsToShowOnOpen inserts call ShowIcon here. shownThumbnails counts
        // inserts over the overlay's whole lifetime.
        if (shownThumbnails < thumbnailsToShowOnOpen)
        {
            shownThumbnails++;
            if (item.icon.enabled)
            {
                item.ShowIcon();
            }
        }
        itemsList.Add(item);
    }

    void RemoveItems()
    {
        // Each slot is closed before it is destroyed, which removes its icon, and the list is then
        // replaced rather than cleared.
        foreach (FighterDetailConsumableSelect item in itemsList)
        {
            item.Close();
            Destroy(item.gameObject);
        }

        itemsList = new List<FighterDetailConsumableSelect>();
    }

    private bool CheckBoostersInAllItemsList(List<ConsumableItemData> allItems)
    {
        // True only when every item is a booster. An empty list also gives true, but AddItems
        // never passes one because it checks the count first.
        bool onlyBoosters = true;

        foreach (ConsumableItemData item in allItems)
        {
            ConsumableItemPrefab itemPrefab = FENLAREXConsumableItemManager.Instance.GetItemPrefabObjectData(item.objPath);
            if (itemPrefab.GetConsumableItemDefinition().type != ConsumableType.BOOSTER)
            {
                onlyBoosters = false;
            }
        }

        return onlyBoosters;
    }
}
