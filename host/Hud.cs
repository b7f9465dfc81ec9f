/*
 * Builds the city's cameras and HUD from code. Create empties the static window stack, loads the
 * resource definitions and their icon sprites, and creates an inactive holder for prefabs plus the
 * shared window backdrop. It then builds the cameras and fills the HUD canvas while the canvas is
 * inactive, activating it last so that its components wake with their fields already set. The
 * Window helpers at the end give each window the shared backdrop and, unless the close name is
 * null, a close button. They create windows inactive, and each builder activates its window once
 * the window's parts are wired. The camera start and intro path come from City/CityIntro, and the
 * shop's packs from UI/GladiatorShop.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static UIBuilder;

/// <summary>
/// The city's UI part of the scene: the cameras, the intro's camera path, and the HUD canvas with
/// its resource bar, error line, tooltip panels and windows. Tappable objects get unique names:
/// the windows' buttons keep the names below, the construction cards are tapped by the building
/// name they show.
/// </summary>
public static class Hud
{
    /// <summary>
    /// The camera's start and the intro's path, from Resources/City/CityIntro.
    /// </summary>
    [Serializable]
    private class IntroPath
    {
        /// <summary>
        /// duration goes to the intro's path animator. points are world positions, and the last one
        /// is also where the main camera starts.
        /// </summary>
        public float duration;
        public Vector3[] points;
    }

    /// <summary>
    /// Tab i shows TAB_KEYS[i] and lists category (BuildingCategories)i, so this order must match
    /// the first three values of that enum.
    /// </summary>
    private static readonly string[] TAB_KEYS = { "TAB_RESOURCES", "TAB_GLADIATORS", "TAB_DECORATION" };
    /// <summary>
    /// The resource bar shows these types in this order, with one tooltip button and amount label
    /// for each.
    /// </summary>
    private static readonly ResourceTypes[] BAR_RESOURCES = { ResourceTypes.GOLD, ResourceTypes.WOOD, ResourceTypes.HARD_COIN };

    /// <summary>
    /// Prefabs sit under this inactive object, as assets do: they never wake, and clones of them
    /// start active.
    /// </summary>
    private static GameObject prefabs;
    /// <summary>
    /// The shared backdrop is given to every window built by Window, so it must exist before the
    /// first window is created.
    /// </summary>
    private static GameObject background;

    /// <summary>
    /// Builds the cameras and the HUD once the city's managers are awake. The window stack is
    /// static, so it is emptied first.
    /// </summary>
    public static void Create()
    {
        FENLAREXWindow.Reset();
        ResourcesDefinition resources = Scene.LoadAsset<ResourcesDefinition>("City/ResourcesDefinition");
        FENLAREXResourcesManager.Instance.resourcesDefinition = resources;
        // Each sprite is found by the name of its resource type, so type GOLD loads "Resources
        // Icons/GOLD".
        foreach (FENLAREXResourcesIcons icon in resources.icons)
        {
            icon.sprite = Resources.Load<Sprite>("Resources Icons/" + icon.type);
        }
        // The holder must exist before CreateBackground and the other prefab builders run, since
        // they parent their objects to it.
        prefabs = new GameObject("UIPrefabs");
        prefabs.SetActive(false);
        background = CreateBackground();

        // The city's state machine lives on its own root object and is handed to
        // CityManager.Instance.
        CityManager.Instance.Fsm = new GameObject("CityFSM").AddComponent<CityFSM>();
        // The HUD root gets a RectTransform first and stays inactive while it is filled. Its
        // Canvas and CityHud both use the camera that CreateCameras returns.
        Camera hudCamera = CreateCameras();
        GameObject hud = new GameObject("HUD");
        hud.AddComponent<RectTransform>();
        hud.SetActive(false);
        hud.AddComponent<Canvas>().worldCamera = hudCamera;
        CityHud cityHud = hud.AddComponent<CityHud>();
        cityHud.hudCamera = hudCamera;
        hud.AddComponent<AndroidBackKey>();

        cityHud.resourcesHud = UI("Resources", hud);
        ResourceTooltip resourceTooltip = CreateResourceTooltip(hud.transform);
        cityHud.resourceLabels = new CityHud.ResourceLabel[BAR_RESOURCES.Length];
        // For each bar resource, a child named after the type holds the tooltip button, and that
        // button's Amount label is the one stored in resourceLabels. For example, index 0 builds
        // "GOLD" with type GOLD.
        for (int i = 0; i < BAR_RESOURCES.Length; i++)
        {
            cityHud.resourceLabels[i] = new CityHud.ResourceLabel();
            cityHud.resourceLabels[i].type = BAR_RESOURCES[i];
            ResourceTooltipButton tooltipButton = TooltipButton<ResourceTooltipButton>(UI(BAR_RESOURCES[i].ToString(), cityHud.resourcesHud), resourceTooltip);
            tooltipButton.type = BAR_RESOURCES[i];
            cityHud.resourceLabels[i].amount = Label("Amount", tooltipButton.gameObject);
        }
        GameObject vip = Label("Vip", hud, "VIP").gameObject;
        vip.AddComponent<VipPlayerHUDComponent>();
        // The VIP label itself acts as the subscription tooltip button, pointing at a description
        // panel named SubscriptionTooltip on the HUD.
        TooltipButton<SubscriptionTooltip>(vip, DescriptionTooltip<SuscriptionDescriptionTooltip>("SubscriptionTooltip", hud));
        // The subscription panel reads its keys here; this button has no panel of its own.
        GeneralTitleAndDescriptionTooltipButton vipKeys = vip.AddComponent<GeneralTitleAndDescriptionTooltipButton>();
        vipKeys.titleKey = "VIP_SUBSCRIPTION";
        vipKeys.descriptionKey = "VIP_SUBSCRIPTION_DESC";
        // Training thumbnails are cloned from the prefab made under prefabs and placed under this
        // HUD child.
        cityHud.gladiatorThumbnailsParent = UI("TrainingThumbnails", hud).transform;
        cityHud.gladiatorThumbnailPrefab = CreateGladiatorThumbnail();
        cityHud.buildButton = Button("Build", hud, RebornLocalization.Get("_BUILD"));
        CreateBadges(hud);

        // The error manager's object stays inactive while its fields are set, so the manager wakes
        // with errorText and errorSound already present. The error label is a child of the HUD
        // root rather than of this object, so deactivating the manager object does not hide it.
        GameObject errors = UI("ErrorMessageManager", hud);
        errors.SetActive(false);
        ErrorMessageManager errorMessages = errors.AddComponent<ErrorMessageManager>();
        errorMessages.errorText = Label("ErrorText", hud);
        errorMessages.errorSound = new AudioClip("Error", 0.5f);
        errors.SetActive(true);

        // One property tooltip is shared by the stat rows of the building, headquarters and statue
        // windows.
        PropertyTooltip propertyTooltip = CreatePropertyTooltip(hud.transform);
        cityHud.buildingsWindow = CreateBuildingsWindow(hud.transform);
        cityHud.buildingSelectedWindow = CreateBuildingWindow<FENLAREXBuildingSelectedWindow>("BuildingWindow", hud.transform, propertyTooltip);
        // CreateBuildingWindow returns its window inactive. The plain building window is activated
        // here, while the headquarters and statue builders activate theirs after adding their own
        // parts.
        cityHud.buildingSelectedWindow.gameObject.SetActive(true);
        cityHud.headquarterSelectedWindow = CreateHeadquartersWindow(hud.transform, propertyTooltip);
        cityHud.statueSelectedWindow = CreateStatueWindow(hud.transform, propertyTooltip);
        // The claim button is added to the statue window after that window is already active.
        cityHud.claimStatueButton = Button("ClaimButton", cityHud.statueSelectedWindow.gameObject, RebornLocalization.Get("_CLAIM"));
        cityHud.sculptorWindow = CreateSculptorWindow(hud.transform);
        CreateBuyHardWindow(hud.transform);
        CreateBuySellWindow(hud.transform);
        CreateShopWindow(hud.transform);
        cityHud.yesNoWindow = CreateYesNoWindow(hud.transform);
        // The HUD is activated last, so the components on its root wake only after all of the
        // wiring above.
        hud.SetActive(true);
    }

    /// <summary>
    /// The badge buttons, hidden while their count is 0, and the notifications that count them.
    /// </summary>
    private static void CreateBadges(GameObject _hud)
    {
        // Six badge buttons are made, each a direct child of the HUD, and all of them are held by
        // one notifications component on the HUD root.
        FENLAREXCityNotifications notifications = _hud.AddComponent<FENLAREXCityNotifications>();
        notifications.armory = Badge("ArmoryBadge", _hud.transform);
        notifications.weapon = Badge("WeaponBadge", _hud.transform);
        notifications.infirmary = Badge("InfirmaryBadge", _hud.transform);
        notifications.level = Badge("LevelBadge", _hud.transform);
        notifications.pendingRewards = Badge("RewardsBadge", _hud.transform);
        notifications.pendingGiftRewards = Badge("GiftsBadge", _hud.transform);
    }

    private static NotificationButton Badge(string _name, Transform _parent)
    {
        RebornButton button = Button(_name, _parent.gameObject);
        // The NotificationButton sits on the button's own object; its Badge child holds the Count
        // label.
        NotificationButton badge = button.gameObject.AddComponent<NotificationButton>();
        badge.button = button;
        badge.badge = UI("Badge", button.gameObject);
        badge.badgeTxt = Label("Count", badge.badge);
        return badge;
    }

    /// <summary>
    /// The main camera (tagged MainCamera, driven by CameraBehaviour and RTSCamera), the preview
    /// camera tagged "RenderToTextureCamera", the intro's path, and the HUD's camera, returned.
    /// </summary>
    private static Camera CreateCameras()
    {
        // One read of CityIntro feeds both the main camera's start and the intro points. points
        // must hold at least one entry, because with none the index Length - 1 is -1 and throws.
        IntroPath path = JsonUtility.FromJson<IntroPath>(Resources.Load<TextAsset>("City/CityIntro").text);
        GameObject main = new GameObject("Main Camera");
        main.tag = "MainCamera";
        // The camera starts at the last point of the path, so three points put it at points[2]. It
        // is pitched 50 degrees about X, and every intro point below copies this rotation.
        main.transform.position = path.points[path.points.Length - 1];
        main.transform.rotation = Quaternion.Euler(50f, 0f, 0f);
        main.AddComponent<Camera>();
        main.AddComponent<RTSCamera>();
        main.AddComponent<DynamicRectCameraBounds>();
        main.AddComponent<CameraBehaviour>();

        GameObject preview = new GameObject("RenderToTextureCamera");
        // The preview camera stays inactive while it is tagged and given its child plane, so
        // ObjectRenderer wakes with plane set.
        preview.SetActive(false);
        preview.tag = "RenderToTextureCamera";
        preview.AddComponent<Camera>();
        GameObject plane = new GameObject("Plane");
        plane.transform.SetParent(preview.transform, false);
        preview.AddComponent<ObjectRenderer>().plane = plane;
        preview.SetActive(true);

        GameObject intro = new GameObject("CityIntro");
        // The intro object stays inactive while its points are created, so CameraPathAnimator and
        // CityIntro wake with points, duration and sound in place.
        intro.SetActive(false);
        CameraPathAnimator animator = intro.AddComponent<CameraPathAnimator>();
        animator.duration = path.duration;
        animator.points = new Transform[path.points.Length];
        for (int i = 0; i < path.points.Length; i++)
        {
            // Points are named IntroPoint0, IntroPoint1 and so on, as children of the intro
            // object.
            animator.points[i] = new GameObject("IntroPoint" + i).transform;
            animator.points[i].SetParent(intro.transform, false);
            // The position is set after SetParent, so it is a world position whatever the parent's
            // transform is.
            animator.points[i].position = path.points[i];
            animator.points[i].rotation = main.transform.rotation;
        }
        CityIntro cityIntro = intro.AddComponent<CityIntro>();
        cityIntro.cameraPathAnimator = animator;
        cityIntro.introSound = new AudioClip("IntroMusic", 3f);
        intro.SetActive(true);

        // The HUD camera is a bare Camera on an unparented object.
        return new GameObject("HudCamera").AddComponent<Camera>();
    }

    /// <summary>
    /// "UI/WindowBackground": the backdrop every window clones; a tap on it closes the windows.
    /// </summary>
    private static GameObject CreateBackground()
    {
        // The backdrop sits under the inactive prefabs holder, so it never wakes itself; its
        // Capture child's RawImage is the image that RenderTextureBackground draws into.
        GameObject go = UI("Background", prefabs);
        go.AddComponent<Image>();
        go.AddComponent<RebornButton>();
        go.AddComponent<RenderTextureBackground>().imageRT = UI("Capture", go).AddComponent<RawImage>();
        Resources.Register("UI/WindowBackground", go);
        return go;
    }

    /// <summary>
    /// The prefab of a training gladiator's HUD thumbnail: its picture and name.
    /// </summary>
    private static GladiatorThumbnail CreateGladiatorThumbnail()
    {
        // The GladiatorThumbnail and its Thumbnail share the root object, and the picture is a
        // RawImage on a child.
        GameObject go = UI("GladiatorThumbnail", prefabs);
        GladiatorThumbnail thumbnail = go.AddComponent<GladiatorThumbnail>();
        thumbnail.thumbnail = go.AddComponent<Thumbnail>();
        thumbnail.thumbnail.rawImg = UI("Picture", go).AddComponent<RawImage>();
        thumbnail.nameTxt = Label("Name", go);
        return thumbnail;
    }

    private static ResourceTooltip CreateResourceTooltip(Transform _parent)
    {
        GameObject go = UI("ResourceTooltip", _parent.gameObject);
        // The panel stays inactive while its localization keys, bonus colour and labels are set.
        go.SetActive(false);
        ResourceTooltip panel = go.AddComponent<ResourceTooltip>();
        panel.resourcesPerHourKey = "RESOURCES_PER_HOUR";
        panel.maxCapacityKey = "BASE_CAPACITY";
        panel.bonusCol = Color.green;
        panel.resourceTitleTxt = Label("Title", go);
        panel.resourcesPerHourTxt = Label("PerHour", go);
        panel.resourcesPerHourDetailTxt = Label("PerHourDetail", go);
        panel.maxCapacityTxt = Label("Capacity", go);
        panel.maxCapacityDetailTxt = Label("CapacityDetail", go);
        go.SetActive(true);
        return panel;
    }

    private static PropertyTooltip CreatePropertyTooltip(Transform _parent)
    {
        GameObject go = UI("PropertyTooltip", _parent.gameObject);
        go.SetActive(false);
        PropertyTooltip panel = go.AddComponent<PropertyTooltip>();
        panel.infoDesc = Label("Description", go);
        go.SetActive(true);
        return panel;
    }

    /// <summary>
    /// The construction catalogue: a tab for each building category and a card for each building.
    /// </summary>
    private static FENLAREXBuildingsWindow CreateBuildingsWindow(Transform _parent)
    {
        FENLAREXBuildingsWindow window = Window<FENLAREXBuildingsWindow>("BuildingsWindow", _parent);
        Label("Title", window.gameObject, RebornLocalization.Get("BUILDINGS_TITLE"));
        window.colorForSelectedButtons = Color.yellow;
        window.buttons = new RebornButton[TAB_KEYS.Length];
        window.tabsCategories = new FENLAREXBuildingsWindow.BuildInfo[TAB_KEYS.Length];
        FENLAREXConstructionInfo card = CreateConstructionCard();
        // A single card prefab serves as predeterminateBuild for every tab. For example, tab 1
        // gets the button Tab1, labelled with TAB_GLADIATORS, and category (BuildingCategories)1.
        for (int i = 0; i < TAB_KEYS.Length; i++)
        {
            window.buttons[i] = Button("Tab" + i, window.gameObject, RebornLocalization.Get(TAB_KEYS[i]));
            window.tabsCategories[i] = new FENLAREXBuildingsWindow.BuildInfo();
            window.tabsCategories[i].predeterminateBuild = card;
            window.tabsCategories[i].buildCategory = (BuildingCategories)i;
        }
        window.bonusText = Label("Bonus", window.gameObject);
        window.gridTransform = UI("Grid", window.gameObject).transform;
        window.gameObject.SetActive(true);
        return window;
    }

    /// <summary>
    /// The catalogue's card prefab. The building's name is the build button's label, so the card
    /// is tapped by that name.
    /// </summary>
    private static FENLAREXConstructionInfo CreateConstructionCard()
    {
        // The card is built under the inactive prefabs holder. Activating it at the end does not
        // wake it, but its clones start active.
        GameObject go = UI("ConstructionInfo", prefabs);
        go.SetActive(false);
        FENLAREXConstructionInfo card = go.AddComponent<FENLAREXConstructionInfo>();
        card.background = Picture("CardBackground", go);
        card.iconBuild = Picture("Icon", go);
        card.tooltip = go.AddComponent<BuildingTooltipButton>();
        card.buildButton = Button("BuildButton", go);
        card.buildName = Label("Name", card.buildButton.gameObject);
        // Buildable holds the clock, the time and the four cost pairs; Locked holds the
        // headquarters requirement. These are separate sibling groups.
        card.enable = UI("Buildable", go);
        card.clock = Picture("Clock", card.enable);
        card.infoTime = Label("Time", card.enable);
        card.gold = CostPair(ResourceTypes.GOLD, card.enable.transform);
        card.wood = CostPair(ResourceTypes.WOOD, card.enable.transform);
        card.stone = CostPair(ResourceTypes.STONE, card.enable.transform);
        card.iron = CostPair(ResourceTypes.IRON, card.enable.transform);
        card.disable = UI("Locked", go);
        card.labelHqRequired = Label("HqRequired", card.disable);
        card.infoHowManyHave = Label("Count", go);
        // These three are localization keys.
        card.keyOF = "_OF";
        card.keyMaxReached = "_MAX_REACHED";
        card.keyHqRequired = "_HQ_REQUIRED";
        go.SetActive(true);
        return card;
    }

    private static FENLAREXResourceIconPair CostPair(ResourceTypes _type, Transform _parent)
    {
        // Each cost pair is named after its type, so GOLD gives "GOLD", and its noMoneyColor is
        // red.
        FENLAREXResourceIconPair pair = IconPair(_type.ToString(), _parent);
        pair.noMoneyColor = Color.red;
        return pair;
    }

    private static FENLAREXResourceIconPair IconPair(string _name, Transform _parent)
    {
        GameObject go = UI(_name, _parent.gameObject);
        FENLAREXResourceIconPair pair = go.AddComponent<FENLAREXResourceIconPair>();
        pair.iconSprite = Picture("Icon", go);
        pair.quantityLabel = Label("Quantity", go);
        return pair;
    }

    /// <summary>
    /// A building's window, still inactive: its preview, title, a stat row template with its
    /// tooltip button, the error line, and the anchors of the upgrade and finish-now buttons.
    /// </summary>
    private static T CreateBuildingWindow<T>(string _name, Transform _parent, PropertyTooltip _tooltip) where T : FENLAREXBuildingSelectedWindow
    {
        // Each building window gets its own close button and backdrop from Window, and stays
        // inactive until its caller activates it.
        T window = Window<T>(_name, _parent);
        window.title = Label("Title", window.gameObject);
        window.buildingImg = UI("Preview", window.gameObject).AddComponent<RawImage>();
        ((RectTransform)window.buildingImg.transform).sizeDelta = new Vector2(256f, 256f);
        window.tooltip = window.gameObject.AddComponent<BuildingTooltipButton>();
        // The stat row template sits under a Rows group; its PropertyInfo child is a tooltip
        // button bound to the shared property tooltip.
        GameObject row = UI("Row", UI("Rows", window.gameObject));
        window.referenceSlate = row.AddComponent<BuildingPropertyRow>();
        window.referenceSlate.icon = Picture("Icon", row);
        window.referenceSlate.hammerImg = Picture("Hammer", row);
        window.referenceSlate.message = Label("Label", row);
        window.referenceSlate.value = Label("Value", row);
        window.referenceSlate.nextValue = Label("Next", row);
        window.referenceSlate.bonus = Label("Bonus", row);
        window.referenceSlate.barCurrent = Bar("LevelBar", row);
        window.referenceSlate.barNext = Bar("NextLevelBar", row);
        TooltipButton<FENLAREXTooltipButton>(UI("PropertyInfo", row), _tooltip);
        window.errorGrp = UI("ErrorGroup", window.gameObject);
        window.canUpgradeError = Label("Error", window.errorGrp);
        window.multiResourceButtonAnchor = UI("UpgradeAnchor", window.gameObject).transform;
        window.hardButtonAnchor = UI("FinishNowAnchor", window.gameObject).transform;
        // Each call builds a new upgrade prefab and a new hard-button prefab under prefabs, so
        // each of the three building windows holds its own copies.
        window.multiResourcesButtonPrefab = CreateUpgradeButton();
        window.hardButtonPrefab = CreateHardButton("HardButton", prefabs.transform);
        return window;
    }

    private static FENLAREXHeadquarterSelectedWindow CreateHeadquartersWindow(Transform _parent, PropertyTooltip _tooltip)
    {
        FENLAREXHeadquarterSelectedWindow window = CreateBuildingWindow<FENLAREXHeadquarterSelectedWindow>("HeadquartersWindow", _parent, _tooltip);
        // The unlock list is a ScrollFitter whose content is UnlockList. The Unlock template is a
        // child of that content, with a tooltip button, an icon and a count label.
        window.unlockGrp = UI("Unlocks", window.gameObject);
        Label("UnlocksTitle", window.unlockGrp, RebornLocalization.Get("HQ_UNLOCKS"));
        window.scrollFitter = window.unlockGrp.AddComponent<ScrollFitter>();
        window.scrollFitter.content = (RectTransform)UI("UnlockList", window.unlockGrp).transform;
        GameObject unlock = UI("Unlock", window.scrollFitter.content.gameObject);
        unlock.AddComponent<BuildingTooltipButton>();
        window.defaultUnlockBuilding = unlock.AddComponent<FENLAREXUnlockHqBuilding>();
        window.defaultUnlockBuilding.icon = Picture("Icon", unlock);
        window.defaultUnlockBuilding.infoLabel = Label("Count", unlock);
        window.gameObject.SetActive(true);
        return window;
    }

    private static FENLAREXSculptorStatueSelectedWindow CreateStatueWindow(Transform _parent, PropertyTooltip _tooltip)
    {
        FENLAREXSculptorStatueSelectedWindow window = CreateBuildingWindow<FENLAREXSculptorStatueSelectedWindow>("StatueWindow", _parent, _tooltip);
        window.description = Label("Description", window.gameObject);
        window.bonus = Label("StatueBonus", window.gameObject);
        window.specialPropertyIcon = Picture("SpecialProperty", window.gameObject);
        // The special property's name label is a child of its icon.
        window.specialProperty = Label("Name", window.specialPropertyIcon.gameObject);
        window.compatibleBuildingsParent = UI("Compatible", window.gameObject);
        // The compatible-building label is created under its parent group, the one the window
        // keeps as compatibleBuildingsParent.
        window.compatibleBuildingNameTemplate = Label("Building", window.compatibleBuildingsParent);
        window.gameObject.SetActive(true);
        return window;
    }

    /// <summary>
    /// The sculptor's statues: a "Statue" button template with a name and an orb cost that turns
    /// red when the orbs are short.
    /// </summary>
    private static FENLAREXSculptorWindow CreateSculptorWindow(Transform _parent)
    {
        FENLAREXSculptorWindow window = Window<FENLAREXSculptorWindow>("SculptorWindow", _parent);
        Label("Title", window.gameObject, RebornLocalization.Get("BUILDING_SCULPTOR"));
        // The statue template is a button with empty text, and its orb cost pair is a child of
        // that button.
        window.statueTemplate = Button("Statue", window.gameObject, string.Empty);
        FENLAREXOrbIconPair cost = UI("OrbCost", window.statueTemplate.gameObject).AddComponent<FENLAREXOrbIconPair>();
        cost.icon = Picture("Icon", cost.gameObject);
        cost.label = Label("Quantity", cost.gameObject);
        cost.checkEnoughOrbs = true;
        window.gameObject.SetActive(true);
        return window;
    }

    /// <summary>
    /// The upgrade button prefab: "UpgradeButton" with its label, time and one line per cost.
    /// </summary>
    private static FENLAREXMultiResourceButton CreateUpgradeButton()
    {
        // The upgrade button prefab is inactive while wired and sits under prefabs, so it never
        // wakes; Time and Cost are its siblings, not children of the button.
        GameObject go = UI("MultiResourceButton", prefabs);
        go.SetActive(false);
        FENLAREXMultiResourceButton button = go.AddComponent<FENLAREXMultiResourceButton>();
        button.button = Button("UpgradeButton", go);
        button.label = Label("Label", button.button.gameObject);
        button.timeText = Label("Time", go);
        button.costTemplate = Label("Cost", go);
        go.SetActive(true);
        return button;
    }

    /// <summary>
    /// A hard-coin button: "BuyHardButton" with the price in hard coins.
    /// </summary>
    private static FENLAREXBuyHardButton CreateHardButton(string _name, Transform _parent)
    {
        // This builder serves twice: as a prefab under prefabs for the building windows, and as a
        // live child of the buy-hard window. The button text is the localized _FINISH_NOW.
        GameObject go = UI(_name, _parent.gameObject);
        go.SetActive(false);
        FENLAREXBuyHardButton button = go.AddComponent<FENLAREXBuyHardButton>();
        button.buyHardButton = Button("BuyHardButton", go, RebornLocalization.Get("_FINISH_NOW"));
        button.priceText = Label("HardCoins", go);
        go.SetActive(true);
        return button;
    }

    private static void CreateBuyHardWindow(Transform _parent)
    {
        FENLAREXBuyHardWindow window = Window<FENLAREXBuyHardWindow>("BuyHardWindow", _parent);
        window.messageTxt = Label("Message", window.gameObject);
        // The Missing pair is a template under MissingList, and it has no red colour set.
        window.referenceIconQuantityPair = IconPair("Missing", UI("MissingList", window.gameObject).transform);
        window.hardButton = CreateHardButton("HardButton", window.transform);
        window.gameObject.SetActive(true);
    }

    private static void CreateBuySellWindow(Transform _parent)
    {
        FENLAREXBuySellWindow window = Window<FENLAREXBuySellWindow>("BuySellWindow", _parent);
        window.title = Label("Title", window.gameObject);
        window.message = Label("Message", window.gameObject);
        // The buy/sell window's single resource button is built inline, with its Cost label beside
        // the BuySellButton, not inside it.
        GameObject go = UI("ResourceButton", window.gameObject);
        FENLAREXSingleResourceButton button = go.AddComponent<FENLAREXSingleResourceButton>();
        button.button = Button("BuySellButton", go);
        button.label = Label("Label", button.button.gameObject);
        button.costText = Label("Cost", go);
        window.resourcesButton = button;
        window.gameObject.SetActive(true);
    }

    /// <summary>
    /// The hard-coin shop, a pop-up over the windows, with its packs from Resources/UI/GladiatorShop.
    /// </summary>
    private static void CreateShopWindow(Transform _parent)
    {
        // The close button gets its own name, ShopCloseButton, so it does not share a name with
        // the other windows' CloseButton.
        GladiatorShopWindows window = Window<GladiatorShopWindows>("ShopWindow", _parent, "ShopCloseButton");
        window.popUpWindow = true;
        // The JSON is applied after popUpWindow is set, so a popUpWindow value in that text would
        // overwrite it.
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("UI/GladiatorShop").text, window);
        Label("Title", window.gameObject, RebornLocalization.Get("SHOP_TITLE"));
        window.packTemplate = Button("Pack", window.gameObject, string.Empty);
        window.gameObject.SetActive(true);
    }

    private static YesNoWindow CreateYesNoWindow(Transform _parent)
    {
        // A null close name gives this window no close button; it closes through its yes and no
        // buttons.
        YesNoWindow window = Window<YesNoWindow>("YesNoWindow", _parent, null);
        window.title = Label("Title", window.gameObject);
        window.body = Label("Body", window.gameObject);
        window.yesButton = Button("YesButton", window.gameObject, RebornLocalization.Get("_YES"));
        window.noButton = Button("NoButton", window.gameObject, RebornLocalization.Get("_NO"));
        window.gameObject.SetActive(true);
        return window;
    }

    private static T Window<T>(string _name, Transform _parent) where T : FENLAREXWindow
    {
        // Every window built through this overload gets a close button named CloseButton.
        return Window<T>(_name, _parent, "CloseButton");
    }

    /// <summary>
    /// A window, inactive until its fields are wired: the common backdrop and a close button of
    /// that name (none for a null name).
    /// </summary>
    private static T Window<T>(string _name, Transform _parent, string _closeName) where T : FENLAREXWindow
    {
        GameObject go = UI(_name, _parent.gameObject);
        // The object is deactivated before the window component is added, so the window cannot
        // wake before its caller has wired it.
        go.SetActive(false);
        T window = go.AddComponent<T>();
        window.background = background;
        if (_closeName != null)
        {
            window.closeButton = Button(_closeName, go);
        }
        return window;
    }
}
