/*
 * Builds the item side of the scene from code. Create puts the two item managers on one object and
 * gives every 3D item in the new-user item list a blank model registered under its model path. It
 * then hangs the equipment anchors on the gladiator model and fills one canvas with four windows,
 * which it hands to CityHud.Instance. Each window and template row is made inactive, wired field
 * by field with the UIBuilder helpers, and only then activated. The canvas stays inactive until
 * all four windows are done. DetailSlot and StatRow are internal and are also used by Match for
 * its fighter tooltip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static UIBuilder;

/// <summary>
/// The items' part of the scene: the item managers, the item models, the armory, storehouse, item
/// and gladiator windows on the HUD, and the equipment anchors of the gladiator model.
/// </summary>
public static class Items
{
    /// <summary>
    /// The item lists of a new user, which name every item definition shipped.
    /// </summary>
    public class ItemPaths
    {
        /// <summary>
        /// JsonUtility fills these lists by field name, so the names must match the keys in
        /// Items/NewUserItems. Each entry is a Resources path to an item prefab.
        /// </summary>
        public List<string> armory = new List<string>();
        public List<string> consumables = new List<string>();
    }

    public static void Create()
    {
        // The object stays inactive while both manager components are added, so Unity holds back
        // their Awake and OnEnable until the SetActive(true) below, when both already exist.
        GameObject managers = new GameObject("ItemManagers");
        managers.SetActive(false);
        managers.AddComponent<FENLAREXEquipableItemManager>();
        managers.AddComponent<FENLAREXConsumableItemManager>();
        managers.SetActive(true);
        RegisterModels();
        AddEquipmentAnchors();

        // The canvas stays inactive through the four builders. The windows they activate therefore
        // stay inactive in the hierarchy and wake together at the canvas's SetActive(true), after
        // every reference on them is set.
        GameObject canvas = new GameObject("ItemWindows");
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        // CityHud.Instance must already exist when Create runs, because each window is stored in
        // one of its fields while the canvas is still asleep.
        CityHud.Instance.armoryWindow = CreateArmoryWindow(canvas);
        CityHud.Instance.storehouseWindow = CreateStorehouseWindow(canvas);
        CityHud.Instance.FighterWindow = CreateFighterWindow(canvas);
        CityHud.Instance.itemWindow = CreateItemWindow(canvas);
        canvas.SetActive(true);
    }

    /// <summary>
    /// A blank model at the model path of each 3D item.
    /// </summary>
    private static void RegisterModels()
    {
        // Every path in the list must load a prefab of the matching type, since its definition is
        // read without a check.
        ItemPaths items = JsonUtility.FromJson<ItemPaths>(Resources.Load<TextAsset>("Items/NewUserItems").text);
        foreach (string path in items.armory)
        {
            EquipableItemDefinition definition = Resources.Load<EquipableItemPrefab>(path).equipmentInfo;
            // 2D items get no model. For a 3D item, an empty object named after the item, holding
            // only an EquipableItem component, is registered under the definition's model path.
            if (!definition.is2D)
            {
                GameObject model = new GameObject(definition.itemName);
                model.AddComponent<EquipableItem>();
                Resources.Register(definition.model.path, model);
            }
        }
        foreach (string path in items.consumables)
        {
            // Consumables get their definition from a method rather than a field, and name the
            // model after itemKey instead of itemName. Otherwise this loop matches the armory one.
            ConsumableItemDefinition definition = Resources.Load<ConsumableItemPrefab>(path).GetConsumableItemDefinition();
            if (!definition.is2D)
            {
                GameObject model = new GameObject(definition.itemKey);
                model.AddComponent<ConsumableItem>();
                Resources.Register(definition.model.path, model);
            }
        }
    }

    /// <summary>
    /// The head and hand anchors of the gladiator model, where its items are worn, and its one
    /// armor level, which changes nothing.
    /// </summary>
    private static void AddEquipmentAnchors()
    {
        // Components and anchors are added to the object that Resources.Load returns for
        // Fighters/Gladiator, not to a copy made here.
        GameObject gladiator = Resources.Load<GameObject>("Fighters/Gladiator");
        FighterEquipment equipment = gladiator.AddComponent<FighterEquipment>();
        // Three new child transforms, Head, LeftHand and RightHand, serve as the helmet anchor and
        // the two arm anchors.
        equipment.helmetAnchor = Anchor("Head", gladiator);
        equipment.leftArmAnchor = Anchor("LeftHand", gladiator);
        equipment.rightArmAnchor = Anchor("RightHand", gladiator);
        // Both lists are created empty rather than left null.
        equipment.armorLevels = new FighterEquipment.ArmorConfigLvl[] { new FighterEquipment.ArmorConfigLvl { objectsToActivate = new List<GameObject>(), objectsToDeactivate = new List<GameObject>() } };
    }

    private static Transform Anchor(string _name, GameObject _parent)
    {
        // SetParent with worldPositionStays false keeps the new object's identity local transform,
        // so the anchor sits on the parent's pivot with no rotation.
        Transform anchor = new GameObject(_name).transform;
        anchor.SetParent(_parent.transform, false);
        return anchor;
    }

    private static FENLAREXArmoryWindow CreateArmoryWindow(GameObject _canvas)
    {
        // The component goes on first, then every child it references. The window is activated at
        // the end, but it sleeps until the canvas does.
        GameObject go = Window("ArmoryWindow", _canvas);
        FENLAREXArmoryWindow window = go.AddComponent<FENLAREXArmoryWindow>();
        window.closeButton = Button("CloseArmory", go);
        window.armoryLevel = Label("Level", go);
        window.capacity = LocalizedLabel("Capacity", go, "WEAPONS_CAPACITY");
        // Tab order matters: index 0 is the stored tab and index 1 the sold tab, and the two
        // localized labels below are attached by those indexes.
        window.buttons = new RebornButton[] { Button("StoredTab", go), Button("SoldTab", go) };
        Label("Label", window.buttons[0].gameObject).gameObject.AddComponent<CustomLocalization>().key = "ARMORY_STORED";
        Label("Label", window.buttons[1].gameObject).gameObject.AddComponent<CustomLocalization>().key = "ARMORY_SOLD";
        window.colorForSelectedButtons = Color.yellow;
        // Scroll returns the scroll area for scrollRect and passes back its Grid child, the
        // ScrollRect's content, through the out parameter.
        window.scrollRect = Scroll(go, out window.gridTransform);
        window.emptyPrefab = EmptySlotPrefab();
        window.itemsToShowThumbnailInOpen = 8;

        // The filled slot is a template. ItemSlot adds the parts every equipable slot has, and the
        // next lines add the armory's price, sell button and lock picture. It is then turned off
        // so the template itself stays hidden.
        FENLAREXSlotArmory slot = UI("ArmorySlot", go).AddComponent<FENLAREXSlotArmory>();
        ItemSlot(slot);
        slot.price = Label("Price", slot.gameObject);
        slot.sell = Button("SellItem", slot.gameObject);
        slot.locked = Picture("Locked", slot.gameObject);
        slot.locked.sprite = Resources.Load<Sprite>("UI/Locked");
        slot.gameObject.SetActive(false);
        window.filledTemplate = slot;
        // Starts as an empty list, not null.
        window.slots = new List<FENLAREXSlotUI>();
        go.SetActive(true);
        return window;
    }

    private static FENLAREXStorehouseWindow CreateStorehouseWindow(GameObject _canvas)
    {
        GameObject go = Window("StorehouseWindow", _canvas);
        FENLAREXStorehouseWindow window = go.AddComponent<FENLAREXStorehouseWindow>();
        window.closeButton = Button("CloseStorehouse", go);
        window.storehouseLevel = Label("Level", go);
        window.capacity = LocalizedLabel("Capacity", go, "STOREHOUSE_CAPACITY");
        // Same two-tab layout and yellow selection as the armory, but these tabs get no localized
        // labels.
        window.buttons = new RebornButton[] { Button("StoredTab", go), Button("SoldTab", go) };
        window.colorForSelectedButtons = Color.yellow;
        window.scrollRect = Scroll(go, out window.gridTransform);
        window.emptyPrefab = EmptySlotPrefab();
        window.itemsToShowThumbnailInOpen = 8;

        // This template goes through ConsumableSlot rather than ItemSlot, then gets the
        // storehouse's price, sell and use buttons. It is hidden like the armory template.
        FENLAREXConsumableStorehouseSlotBase slot = UI("StorehouseSlot", go).AddComponent<FENLAREXConsumableStorehouseSlotBase>();
        ConsumableSlot(slot);
        slot.price = Label("Price", slot.gameObject);
        slot.sell = Button("SellConsumable", slot.gameObject);
        slot.use = Button("UseBooster", slot.gameObject);
        slot.gameObject.SetActive(false);
        window.filledTemplate = slot;
        window.slots = new List<FENLAREXSlotUI>();

        // The booster conflict window is a sibling on the item canvas, not a child of the
        // storehouse window, so deactivating the storehouse window does not deactivate it.
        GameObject conflict = Window("BoosterConflictWindow", _canvas);
        window.boosterConflictWindow = conflict.AddComponent<FENLAREXStorehouseConflictWindow>();
        // Marked as a pop-up and activated before the storehouse window. Like the others, it wakes
        // only with the canvas.
        window.boosterConflictWindow.popUpWindow = true;
        window.boosterConflictWindow.closeButton = Button("CloseConflict", conflict);
        window.boosterConflictWindow.messageTxt = Label("Message", conflict);
        conflict.SetActive(true);
        go.SetActive(true);
        return window;
    }

    private static FENLAREXItemWindow CreateItemWindow(GameObject _canvas)
    {
        GameObject go = Window("ItemWindow", _canvas);
        FENLAREXItemWindow window = go.AddComponent<FENLAREXItemWindow>();
        window.closeButton = Button("CloseItem", go);
        // The preview is a RenderTextureImage drawing through a RawImage on the same object, with
        // a DragButton added alongside.
        window.itemImg = UI("Preview", go).AddComponent<RenderTextureImage>();
        window.itemImg.image = window.itemImg.gameObject.AddComponent<RawImage>();
        window.itemImg.gameObject.AddComponent<DragButton>();

        // Equipable items and consumables get separate views. Each view has its own CanvasGroup,
        // handed to the window.
        GameObject item = UI("ItemView", go);
        window.itemsCanvasGroup = item.AddComponent<CanvasGroup>();
        window.itemNameTxt = Label("Name", item);
        window.levelTxt = Label("Level", item);
        window.fighterClassImg = Picture("Class", item);
        window.specialItemImg = Picture("Special", item);
        window.rarityStars = Stars(item);
        GameObject general = UI("General", item);
        window.generalInfoGroup = general;
        window.rank = Label("Rank", general);
        window.descriptionGrp = UI("Description", general);
        window.descriptionTxt = Label("Text", window.descriptionGrp);
        // The ScrollFitter sits on General, and its content is General's own RectTransform. The
        // cast relies on UI creating objects with a RectTransform.
        window.scrollFitter = general.AddComponent<ScrollFitter>();
        window.scrollFitter.content = (RectTransform)general.transform;
        // Both stat rows come from StatRow and start inactive: the default one under Stats, the
        // max-level one under MaxStats.
        window.defaultStatDetail = StatRow("Stat", UI("Stats", item));
        window.maxLevelGroup = UI("MaxStats", item);
        window.maxStatDetail = StatRow("Stat", window.maxLevelGroup);
        window.forgeInfoGroup = UI("Forge", item);
        window.expBar = UI("ForgeLevel", window.forgeInfoGroup).AddComponent<FENLAREXForgeExperienceBar>();
        window.expBar.bar = window.expBar.gameObject.AddComponent<Slider>();
        window.expBar.levelTxt = Label("Text", window.expBar.gameObject);
        window.forgeBar = UI("ForgeGain", window.forgeInfoGroup).AddComponent<FENLAREXForgeItemDetailBar>();
        window.forgeBar.gainTxt = Label("Text", window.forgeBar.gameObject);
        // An empty ForgeWeaponSO is created in memory instead of being loaded from an asset.
        window.scriptableWeaponsData = ScriptableObject.CreateInstance<ForgeWeaponSO>();
        window.locked = Button("LockItem", item);
        window.lockedImage = Picture("State", window.locked.gameObject);
        window.lockedSprite = Resources.Load<Sprite>("UI/Locked");
        window.unlockedSprite = Resources.Load<Sprite>("UI/Unlocked");
        // One width per star count, 68 per star: entry i is 68 × (i + 1). One star gives 68 and
        // five give 340, matching the five stars that Stars builds.
        window.starsBaseWidth = new int[] { 68, 136, 204, 272, 340 };

        GameObject consumable = UI("ConsumableView", go);
        window.consumablesCanvasGroup = consumable.AddComponent<CanvasGroup>();
        window.consumableNameTxt = Label("Name", consumable);
        window.consumableDescTxT = Label("Description", consumable);
        window.rarityStarsConsumable = Stars(consumable);
        go.SetActive(true);
        return window;
    }

    private static FighterWindow CreateFighterWindow(GameObject _canvas)
    {
        GameObject go = Window("FighterWindow", _canvas);
        FighterWindow window = go.AddComponent<FighterWindow>();
        window.closeButton = Button("CloseFighter", go);
        window.nameTxt = Label("Name", go);
        window.powerTxt = Label("Power", go);
        window.rankTxt = Label("Rank", go);
        window.hireButton = Button("HireButton", go);
        window.priceTxt = Label("Price", window.hireButton.gameObject);
        window.classImg = Picture("Class", go);
        GameObject rows = UI("Stats", go);
        // The four stat rows are in the order health, damage, armor, critical. Rarity is a
        // separate row under the same Stats group and is not in the array.
        window.statRows = new FighterDetailRow[] { DetailRow("Health", rows), DetailRow("Damage", rows), DetailRow("Armor", rows), DetailRow("Critical", rows) };
        window.rarityRow = DetailRow("Rarity", rows);
        GameObject skills = UI("Skills", go);
        // One skill tooltip, a child of the fighter window, is shared by all three skills.
        SkillTooltip skillTooltip = CreateSkillTooltip(go);
        window.skills = new FighterDetailSkill[] { Skill("Skill1", skills, skillTooltip), Skill("Skill2", skills, skillTooltip), Skill("Skill3", skills, skillTooltip) };

        window.equipmentGrp = UI("Equipment", go);
        // Five equipment slots, one per SlotType, built by the same DetailSlot helper that the
        // match fighter tooltip uses.
        window.helmetSlot = DetailSlot("HeadSlot", SlotType.Head, window.equipmentGrp);
        window.leftSlot = DetailSlot("LeftWeaponSlot", SlotType.LeftWeapon, window.equipmentGrp);
        window.rightSlot = DetailSlot("RightWeaponSlot", SlotType.RightWeapon, window.equipmentGrp);
        window.util1Slot = DetailSlot("Utility1Slot", SlotType.Utility1, window.equipmentGrp);
        window.util2Slot = DetailSlot("Utility2Slot", SlotType.Utility2, window.equipmentGrp);
        window.consumablesButton = Button("Consumables", window.equipmentGrp);
        Label("Label", window.consumablesButton.gameObject).gameObject.AddComponent<CustomLocalization>().key = "FIGHTER_CONSUMABLES";

        // The items overlay starts hidden. Its scrollRect is the Rows transform itself, and its
        // ScrollFitter resizes that same transform.
        FighterDetailItemsOverlay items = UI("ItemsOverlay", go).AddComponent<FighterDetailItemsOverlay>();
        items.closeBtn = Button("CloseItems", items.gameObject);
        items.itemTypeTxt = Label("Title", items.gameObject);
        items.scrollRect = UI("Rows", items.gameObject).transform;
        items.scrollFitter = items.gameObject.AddComponent<ScrollFitter>();
        items.scrollFitter.content = (RectTransform)items.scrollRect;
        items.thumbnailsToShowOnOpen = 4;
        // ItemSlot must run before SpecialBadge, because the badge is the Special picture that
        // ItemSlot creates. The item tooltip made here is parented to the fighter window.
        FighterDetailItemSelect row = UI("ItemRow", items.gameObject).AddComponent<FighterDetailItemSelect>();
        ItemSlot(row);
        SpecialBadge(row, CreateItemTooltip(go));
        row.btn = Button("EquipItem", row.gameObject);
        // Only the Equipped label's GameObject is kept.
        row.equippedText = LocalizedLabel("Equipped", row.gameObject, "EQUIPPED").gameObject;
        row.arrowParent = UI("Arrow", row.gameObject);
        row.arrowImg = Picture("Image", row.arrowParent);
        row.classImg = Picture("Class", row.gameObject);
        row.gameObject.SetActive(false);
        items.defaultItem = row;
        items.gameObject.SetActive(false);
        window.itemsOverlay = items;

        // The consumables overlay has the same shape as the items overlay. Its hidden row template
        // goes through ConsumableSlot and gets a use button and a type picture.
        FighterDetailConsumablesOverlay consumables = UI("ConsumablesOverlay", go).AddComponent<FighterDetailConsumablesOverlay>();
        consumables.closeBtn = Button("CloseConsumables", consumables.gameObject);
        consumables.itemTypeTxt = Label("Title", consumables.gameObject);
        consumables.scrollRect = UI("Rows", consumables.gameObject).transform;
        consumables.scrollFitter = consumables.gameObject.AddComponent<ScrollFitter>();
        consumables.thumbnailsToShowOnOpen = 4;
        FighterDetailConsumableSelect consumableRow = UI("ConsumableRow", consumables.gameObject).AddComponent<FighterDetailConsumableSelect>();
        ConsumableSlot(consumableRow);
        consumableRow.btn = Button("UseConsumable", consumableRow.gameObject);
        consumableRow.consumableTypeSprite = Picture("Type", consumableRow.gameObject);
        consumableRow.gameObject.SetActive(false);
        consumables.defaultItem = consumableRow;
        consumables.gameObject.SetActive(false);
        window.consumablesOverlay = consumables;
        go.SetActive(true);
        return window;
    }

    /// <summary>
    /// The parts of an equipable item's slot: picture, main stat, special badge, info button and
    /// the reason it can't be used.
    /// </summary>
    private static void ItemSlot(FENLAREXItemSlotBase _slot)
    {
        // Parts are added as children of the slot. The Special picture is the one SpecialBadge
        // later turns into a tooltip button.
        _slot.icon = Icon(_slot.gameObject);
        _slot.value = Label("Stat", _slot.gameObject);
        _slot.statImg = Picture("StatIcon", _slot.gameObject);
        _slot.isEspecial = Picture("Special", _slot.gameObject);
        _slot.infoButton = Button("ItemInfo", _slot.gameObject);
        _slot.disabledTxt = Label("Disabled", _slot.gameObject);
    }

    /// <summary>
    /// The panel a held special badge opens, telling what makes the item special.
    /// </summary>
    private static ItemTooltip CreateItemTooltip(GameObject _parent)
    {
        // Built inactive so the component does not wake before bonusLbl and keySpecial are set.
        GameObject go = UI("ItemTooltip", _parent);
        go.SetActive(false);
        ItemTooltip panel = go.AddComponent<ItemTooltip>();
        panel.bonusLbl = Label("Bonus", go);
        panel.keySpecial = "ITEM_SPECIAL_TOOLTIP";
        go.SetActive(true);
        return panel;
    }

    /// <summary>
    /// The special badge of an item row, held to open _tooltip.
    /// </summary>
    private static void SpecialBadge(FENLAREXItemSlotBase _slot, ItemTooltip _tooltip)
    {
        // Renames the existing Special picture and makes it a tooltip button for _tooltip, so
        // _slot.isEspecial must already be set.
        GameObject badge = _slot.isEspecial.gameObject;
        badge.name = "SpecialItem";
        TooltipButton<ItemTooltipButton>(badge, _tooltip);
    }

    private static void ConsumableSlot(FENLAREXConsumableSlotBase _slot)
    {
        // Unlike ItemSlot, there is no stat picture or special badge, and the value label is named
        // Value rather than Stat.
        _slot.icon = Icon(_slot.gameObject);
        _slot.value = Label("Value", _slot.gameObject);
        _slot.infoButton = Button("ConsumableInfo", _slot.gameObject);
        _slot.disabledTxt = Label("Disabled", _slot.gameObject);
    }

    /// <summary>
    /// A picture that its scroll turns off while out of view.
    /// </summary>
    private static Thumbnail Icon(GameObject _parent)
    {
        // The auto-hide component is pointed back at the thumbnail on the same object.
        Thumbnail thumbnail = Thumbnail("Icon", _parent);
        thumbnail.gameObject.AddComponent<ScrollAutoHideElement>().element = thumbnail;
        return thumbnail;
    }

    /// <summary>
    /// "UI/EmptySlot": the grid's empty slot, locked with the level that unlocks it.
    /// </summary>
    private static FENLAREXEmptySlot EmptySlotPrefab()
    {
        // A loaded empty slot is returned as is. Otherwise one is built with a RectTransform, a
        // lock picture and an unlock-level label, left active with no parent, and registered under
        // UI/EmptySlot. The armory and the storehouse both call this, so if a later Load finds the
        // registered slot, both grids share that one object.
        FENLAREXEmptySlot slot = Resources.Load<FENLAREXEmptySlot>("UI/EmptySlot");
        if (slot != null)
        {
            return slot;
        }
        GameObject go = new GameObject("EmptySlot");
        go.AddComponent<RectTransform>();
        slot = go.AddComponent<FENLAREXEmptySlot>();
        slot.lockImg = Picture("Lock", go);
        slot.unlockAtLvlTxt = Label("UnlockAt", go);
        Resources.Register("UI/EmptySlot", go);
        return slot;
    }

    internal static FighterDetailSlot DetailSlot(string _name, SlotType _type, GameObject _parent)
    {
        // Built inactive so the component does not wake before slotType, the button and both
        // groups are set. Match also calls this for the fighter tooltip's gear.
        GameObject go = UI(_name, _parent);
        go.SetActive(false);
        FighterDetailSlot slot = go.AddComponent<FighterDetailSlot>();
        slot.slotType = _type;
        // The Image goes on the slot object itself, before the RebornButton.
        go.AddComponent<Image>();
        slot.btn = go.AddComponent<RebornButton>();
        slot.selectedImg = Picture("Selected", go);
        // The unlocked group holds the empty picture and the item thumbnail. The locked group
        // holds only the unlock-level label.
        slot.unlockedGrp = UI("Unlocked", go);
        slot.defaultItemImg = Picture("Empty", slot.unlockedGrp);
        slot.itemThumbnail = Icon(slot.unlockedGrp);
        slot.lockedGrp = UI("Locked", go);
        slot.unlockAtLevelTxt = Label("UnlockAt", slot.lockedGrp);
        go.SetActive(true);
        return slot;
    }

    private static FighterDetailRow DetailRow(string _name, GameObject _parent)
    {
        FighterDetailRow row = UI(_name, _parent).AddComponent<FighterDetailRow>();
        row.infoTitleTxt = Label("Title", row.gameObject);
        row.infoValueTxt = Label("Value", row.gameObject);
        row.backgroundImg = row.gameObject.AddComponent<Image>();
        row.starsGrp = UI("Stars", row.gameObject);
        // Five star images named Star1 to Star5 under Stars: the names count from 1 while the
        // array counts from 0.
        row.starsImgs = new Image[5];
        for (int i = 0; i < row.starsImgs.Length; i++)
        {
            row.starsImgs[i] = Picture("Star" + (i + 1), row.starsGrp);
        }
        return row;
    }

    /// <summary>
    /// The panel a held skill opens: its name, and its description with the level's values.
    /// </summary>
    private static SkillTooltip CreateSkillTooltip(GameObject _parent)
    {
        // Built inactive so the component does not wake before its title and description labels
        // are set.
        GameObject go = UI("SkillTooltip", _parent);
        go.SetActive(false);
        SkillTooltip panel = go.AddComponent<SkillTooltip>();
        panel.title = Label("Title", go);
        panel.descr = Label("Description", go);
        go.SetActive(true);
        return panel;
    }

    /// <summary>
    /// A skill of the gladiator window; holding it opens _tooltip.
    /// </summary>
    private static FighterDetailSkill Skill(string _name, GameObject _parent, SkillTooltip _tooltip)
    {
        // Kept inactive while the image and tooltip button are added, then activated.
        GameObject go = UI(_name, _parent);
        go.SetActive(false);
        FighterDetailSkill skill = go.AddComponent<FighterDetailSkill>();
        skill.skillImg = go.AddComponent<Image>();
        TooltipButton<SkillTooltipButton>(go, _tooltip);
        // The level label sits inside its own LevelGroup child.
        skill.levelTxt = Label("Level", UI("LevelGroup", go));
        go.SetActive(true);
        return skill;
    }

    internal static StatDetail StatRow(string _name, GameObject _parent)
    {
        // The row is returned still inactive. Match keeps it as its tooltip's statDetailTemplate.
        StatDetail stat = UI(_name, _parent).AddComponent<StatDetail>();
        stat.icon = stat.gameObject.AddComponent<Image>();
        stat.nameTxt = Label("Name", stat.gameObject);
        stat.valueTxt = Label("Value", stat.gameObject);
        stat.bonusTxt = Label("Bonus", stat.gameObject);
        stat.gameObject.SetActive(false);
        return stat;
    }

    private static RarityStars Stars(GameObject _parent)
    {
        // Five star images, Star1 to Star5, matching the five widths in starsBaseWidth.
        RarityStars stars = UI("Rarity", _parent).AddComponent<RarityStars>();
        stars.stars = new Image[5];
        for (int i = 0; i < stars.stars.Length; i++)
        {
            stars.stars[i] = Picture("Star" + (i + 1), stars.gameObject);
        }
        return stars;
    }

    /// <summary>
    /// A scroll area with its grid; returns the scroll.
    /// </summary>
    private static Transform Scroll(GameObject _parent, out Transform _grid)
    {
        // Only the content is set on the ScrollRect. The grid is a child of the scroll object and
        // must be a RectTransform for the cast.
        GameObject scroll = UI("Scroll", _parent);
        ScrollRect rect = scroll.AddComponent<ScrollRect>();
        _grid = UI("Grid", scroll).transform;
        rect.content = (RectTransform)_grid;
        return scroll.transform;
    }

    /// <summary>
    /// A window built inactive, to be wired and then activated: it hides itself when it wakes.
    /// </summary>
    private static GameObject Window(string _name, GameObject _canvas)
    {
        GameObject go = UI(_name, _canvas);
        go.SetActive(false);
        return go;
    }
}
