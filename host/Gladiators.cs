/*
 * Builds the gladiator side of the city from code and JSON text assets. AddManagers first
 * registers the gladiator model and every item definition under resource paths, then attaches the
 * fighter, experience, booster and quality components to the given managers object, filling the
 * first two from JSON. The two prefab factories return an infirmary and a training building wired
 * to loaded task properties and child anchors. CreateWindows builds the infirmary, training and
 * residence windows on a canvas of their own, each with a hidden template row, and hands them to
 * CityHud.Instance before activating them, so CityHud must exist by then.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using static UIBuilder;

/// <summary>
/// The gladiators' part of the scene: the fighter manager with its tables, the gladiator model
/// prefab and the item definition prefabs it equips, the infirmary and training ground, and the
/// windows of the infirmary, the training ground and the residence.
/// </summary>
public static class Gladiators
{
    /// <summary>
    /// Adds the fighter manager (with its experience table) and the booster manager to the scene's
    /// managers, and registers the prefabs the gladiators are built from.
    /// </summary>
    public static void AddManagers(GameObject _managers)
    {
        // The prefabs are registered before any manager component is added. RegisterPrefabs also
        // reads Items/NewUserItems and each item's JSON, so those text assets must be loadable at
        // this point.
        RegisterPrefabs();
        FighterManager fighters = _managers.AddComponent<FighterManager>();
        // FromJsonOverwrite fills the serialized fields of the component already added, since
        // JsonUtility cannot create a MonoBehaviour itself; any field missing from the JSON keeps
        // the value the component had after AddComponent.
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Fighters/FighterManager").text, fighters);
        TableExperienceModule experience = _managers.AddComponent<TableExperienceModule>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Fighters/Experience").text, experience);
        // The same experience component goes into both expModule and expModuleOld, so either field
        // yields this one table.
        fighters.expModule = experience;
        fighters.expModuleOld = experience;
        // BoosterManager and QualitySettingsConfigurator get no JSON and keep whatever values they
        // start with.
        _managers.AddComponent<BoosterManager>();
        _managers.AddComponent<QualitySettingsConfigurator>();
    }

    /// <summary>
    /// The infirmary prefab, with its heal table and heal effect.
    /// </summary>
    public static Infirmary CreateInfirmaryPrefab()
    {
        Infirmary infirmary = Scene.CreateBuildingPrefab<Infirmary, BuildingTaskProperty>("Infirmary");
        infirmary.taskProperty = Scene.LoadAsset<HealingTaskProperty>("TaskProperties/Healing");
        // The heal effect is a child object holding a ParticleSystem. Parenting with
        // worldPositionStays false keeps its local transform at identity, so it sits at the
        // infirmary's origin and is copied along with the prefab.
        infirmary.healParticles = new GameObject("HealParticles").AddComponent<ParticleSystem>();
        infirmary.healParticles.transform.SetParent(infirmary.transform, false);
        return infirmary;
    }

    /// <summary>
    /// The spear training ground prefab, with its training and level-up tables, the anchor where
    /// the training gladiator stands and its hit sound and effect.
    /// </summary>
    public static TrainingBuilding CreateTrainingPrefab()
    {
        TrainingBuilding training = Scene.CreateBuildingPrefab<TrainingBuilding, BuildingTaskProperty>("SpearTraining");
        training.taskProperty = Scene.LoadAsset<TrainingTaskProperty>("TaskProperties/Training");
        training.trainingLevelUpTaskProperty = Scene.LoadAsset<TrainingLevelUpTraskProperty>("TaskProperties/LevelUp");
        // The anchor is parented the same way, so it starts at the building's origin.
        training.fighterAnchor = new GameObject("FighterAnchor").transform;
        training.fighterAnchor.SetParent(training.transform, false);
        // The particle anchor is the fighter anchor itself, so hit effects are placed where the
        // training gladiator stands.
        training.particlesAnchor = training.fighterAnchor;
        training.hitParticles = new GameObject("HitParticles");
        // The hit sound array holds a single clip, so index 0 is its only valid entry.
        training.hitAudioClip = new AudioClip[] { new AudioClip("DummyHit", 0.5f) };
        return training;
    }

    /// <summary>
    /// "Fighters/Gladiator": the model with its animator, stats, city behaviour and sounds;
    /// "Fighters/CityGladiator": the city part added under it; and each item's definition at its
    /// own path, filled from its JSON.
    /// </summary>
    private static void RegisterPrefabs()
    {
        // The model is deactivated before any component is added, so none of them wakes on this
        // registered template. Unity clones of an inactive object are inactive too.
        GameObject gladiator = new GameObject("Gladiator");
        gladiator.SetActive(false);
        gladiator.AddComponent<Animator>();
        gladiator.AddComponent<AnimationNotifier>();
        gladiator.AddComponent<FighterStatsMonobehaviourWrapper>();
        gladiator.AddComponent<CityFighter>();
        // The FX container lives on the model and is handed to FighterCityController, so the
        // controller reaches the attack, shout, metal and grunt clips set here, one clip per
        // array.
        FXHitContainerCity fx = gladiator.AddComponent<FXHitContainerCity>();
        fx.attackStart = new AudioClip[] { new AudioClip("GladiatorAttack", 0.5f) };
        fx.shouts = new AudioClip[] { new AudioClip("GladiatorShout", 1f) };
        fx.soundFxMetal = new AudioClip[] { new AudioClip("DummyMetal", 0.5f) };
        fx.soundFxGrunt = new AudioClip[] { new AudioClip("GladiatorGrunt", 0.5f) };
        gladiator.AddComponent<FighterCityController>().fxContainer = fx;
        Resources.Register("Fighters/Gladiator", gladiator);
        // The city gladiator is a bare, active GameObject with no components.
        Resources.Register("Fighters/CityGladiator", new GameObject("CityGladiator"));

        // Items/NewUserItems lists the JSON paths of armory and consumable items. Each path is
        // also the key the prefab is registered under, so loading a path returns the definition
        // built from the text at that same path.
        Items.ItemPaths items = JsonUtility.FromJson<Items.ItemPaths>(Resources.Load<TextAsset>("Items/NewUserItems").text);
        foreach (string path in items.armory)
        {
            // The object takes the last segment of the path as its name; a path such as
            // "Items/Armory/Sword" gives an object named "Sword".
            GameObject go = new GameObject(Path.GetFileName(path));
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>(path).text, go.AddComponent<EquipableItemPrefab>());
            Resources.Register(path, go);
        }
        foreach (string path in items.consumables)
        {
            GameObject go = new GameObject(Path.GetFileName(path));
            string json = Resources.Load<TextAsset>(path).text;
            // The component type is chosen by a plain text search: any JSON containing the quoted
            // key "boosterType" anywhere becomes a ConsumableBoosterPrefab, and all other JSON
            // becomes a ConsumableItemPrefab. For example, {"boosterType":1} picks the booster
            // component.
            JsonUtility.FromJsonOverwrite(json, json.Contains("\"boosterType\"") ? go.AddComponent<ConsumableBoosterPrefab>() : go.AddComponent<ConsumableItemPrefab>());
            Resources.Register(path, go);
        }
    }

    /// <summary>
    /// The infirmary, training and residence windows, on a canvas of their own; CityHud opens
    /// them when their building is tapped. Rows are named "Heal NAME", "Train NAME" and NAME.
    /// </summary>
    public static void CreateWindows()
    {
        // The canvas is an unparented root of its own, separate from the HUD.
        GameObject canvas = new GameObject("Gladiators");
        canvas.AddComponent<Canvas>();
        // One empty-slot object serves both as the registered UI/EmptyGladiatorSlot prefab and as
        // the emptyInfo of all three windows. It is left active and unparented.
        FENLAREXEmptySlot emptyRow = new GameObject("Empty").AddComponent<FENLAREXEmptySlot>();
        emptyRow.lockImg = Picture("Lock", emptyRow.gameObject);
        emptyRow.unlockAtLvlTxt = Label("Text", emptyRow.gameObject);
        Resources.Register("UI/EmptyGladiatorSlot", emptyRow.gameObject);

        FENLAREXInfirmaryWindow infirmary = Window<FENLAREXInfirmaryWindow>(canvas, "InfirmaryWindow", emptyRow);
        infirmary.capacityText = Label("Capacity", infirmary.gameObject);
        // The heal row is a child of the window and is deactivated at the end, so it stays a
        // defaultInfo template rather than a visible row.
        GameObject heal = UI("HealRow", infirmary.gameObject);
        infirmary.defaultInfo = Row<FENLAREXGladiatorInfirmaryInfo>(heal);
        infirmary.defaultInfo.btnInfo = Add<RebornButton>(heal, "Info");
        // NeedHealing and Healing are sibling groups under the same row. The first holds life,
        // cost and the heal button; the second holds the progress bar and the finish-now button.
        infirmary.defaultInfo.needHealingGrp = UI("NeedHealing", heal);
        infirmary.defaultInfo.lifePercentTxt = Label("Life", infirmary.defaultInfo.needHealingGrp);
        infirmary.defaultInfo.lifeBar = Bar("LifeBar", infirmary.defaultInfo.needHealingGrp);
        infirmary.defaultInfo.timeAndMoneyBackground = Picture("Cost", infirmary.defaultInfo.needHealingGrp);
        infirmary.defaultInfo.goldToHealTxt = Label("Gold", UI("GoldGroup", infirmary.defaultInfo.timeAndMoneyBackground.gameObject));
        // The icon's parent is goldToHealTxt.transform.parent, which is the GoldGroup made on the
        // line above, so the icon sits beside the gold label; the clock below is placed the same
        // way in TimeGroup.
        infirmary.defaultInfo.GoldImg = Picture("GoldIcon", infirmary.defaultInfo.goldToHealTxt.transform.parent.gameObject).gameObject;
        infirmary.defaultInfo.timeToHealTxt = Label("Time", UI("TimeGroup", infirmary.defaultInfo.timeAndMoneyBackground.gameObject));
        infirmary.defaultInfo.clockImg = Picture("Clock", infirmary.defaultInfo.timeToHealTxt.transform.parent.gameObject).gameObject;
        infirmary.defaultInfo.actionButton = Add<RebornButton>(infirmary.defaultInfo.needHealingGrp, "Heal");
        infirmary.defaultInfo.healingGrp = UI("Healing", heal);
        infirmary.defaultInfo.healingBar = ProgressBar(infirmary.defaultInfo.healingGrp, "HealingBar");
        infirmary.defaultInfo.hardButton = FinishNow(infirmary.defaultInfo.healingGrp);
        heal.SetActive(false);

        FENLAREXTrainingWindow training = Window<FENLAREXTrainingWindow>(canvas, "TrainingWindow", emptyRow);
        training.classImg = Picture("Class", training.gameObject);
        GameObject train = UI("TrainRow", training.gameObject);
        // row and training.defaultInfo are one and the same component.
        FENLAREXGladiatorTrainingInfo row = training.defaultInfo = Row<FENLAREXGladiatorTrainingInfo>(train);
        row.powerGrp = UI("Power", train);
        row.power = Label("Value", row.powerGrp);
        row.extraPower = Label("Extra", row.powerGrp);
        row.canTrainGrp = UI("CanTrain", train);
        row.TrainingProgress = Add<TrainingProgressSlider>(row.canTrainGrp, "Trained");
        // The Slider is added to the same Trained object that holds TrainingProgressSlider.
        row.TrainingProgress.slider = row.TrainingProgress.gameObject.AddComponent<Slider>();
        row.timeAndMoneyBackground = Picture("Cost", row.canTrainGrp);
        row.goldToTrainTxt = Label("Gold", UI("GoldGroup", row.timeAndMoneyBackground.gameObject));
        row.timeToTrainTxt = Label("Time", UI("TimeGroup", row.timeAndMoneyBackground.gameObject));
        row.clock = Picture("Clock", row.timeToTrainTxt.transform.parent.gameObject);
        // Only this label gets text at build time, the localized GLADIATOR_MAX_TRAINED; the other
        // labels here are created without text.
        row.maxTrained = Label("MaxTrained", row.timeAndMoneyBackground.gameObject, RebornLocalization.Get("GLADIATOR_MAX_TRAINED"));
        row.levelUp = Label("LevelUp", row.canTrainGrp);
        row.actionButton = Add<RebornButton>(row.canTrainGrp, "Train");
        row.trainingGrp = UI("Training", train);
        row.TrainingBar = ProgressBar(row.trainingGrp, "TrainingBar");
        row.hardButton = FinishNow(row.trainingGrp);
        // Like the heal row, the train row is hidden and kept as a template.
        train.SetActive(false);

        FENLAREXUserFightersWindow residence = Window<FENLAREXUserFightersWindow>(canvas, "ResidenceWindow", emptyRow);
        GameObject fighter = UI("FighterRow", residence.gameObject);
        // This row is not built through Row. AvailableGladiatorInfo gets its own name, level,
        // picture and badge fields, and the whole row is a button.
        AvailableGladiatorInfo info = residence.defaultInfo = fighter.AddComponent<AvailableGladiatorInfo>();
        info.btn = fighter.AddComponent<RebornButton>();
        info.availableGrp = UI("Available", fighter);
        info.gladiatorNameTxt = Label("Name", info.availableGrp);
        info.rankLvlTxt = Label("Level", info.availableGrp);
        info.powerTxt = Label("Power", info.availableGrp);
        info.gladiatorClassImg = Picture("Class", info.availableGrp);
        info.gladiatorThumb = Thumbnail("Picture", info.availableGrp);
        // The ScrollAutoHideElement sits on the thumbnail's own object and points back at that
        // thumbnail.
        info.gladiatorThumb.gameObject.AddComponent<ScrollAutoHideElement>().element = info.gladiatorThumb;
        info.healthSlider = Bar("Health", info.availableGrp);
        info.expSlider = Bar("Experience", info.availableGrp);
        info.levelUpBadge = LevelUpBadge(info.availableGrp);
        info.weaponBadge = Add<BetterWeaponAvailableBadge>(info.availableGrp, "BetterWeapon");
        info.statusGrp = UI("Status", info.availableGrp);
        info.statusTxt = Label("Text", info.statusGrp);
        info.statusImg = Picture("Icon", info.statusGrp);
        // Each residence row holds its own clone of the shared empty slot, parented under the row.
        info.emptySlot = Object.Instantiate(emptyRow, fighter.transform);
        fighter.SetActive(false);
        // The hire panel is a child of the residence window and keeps a reference back to it; its
        // card template is built inactive by HireCard.
        FighterHirePanel hire = Add<FighterHirePanel>(residence.gameObject, "Hire");
        hire.residenceWindow = residence;
        hire.cardTemplate = HireCard(hire.gameObject);

        // The windows are given to CityHud first and only then activated. Window created each of
        // them inactive, so they wake only after every field above has been set.
        CityHud.Instance.infirmaryWindow = infirmary;
        CityHud.Instance.trainingWindow = training;
        CityHud.Instance.userFightersWindow = residence;
        infirmary.gameObject.SetActive(true);
        training.gameObject.SetActive(true);
        residence.gameObject.SetActive(true);
    }

    /// <summary>
    /// The card of a gladiator for hire: class, rarity stars, name, power, rank and price.
    /// </summary>
    private static FighterHireInfo HireCard(GameObject _panel)
    {
        GameObject go = UI("HireCard", _panel);
        FighterHireInfo card = go.AddComponent<FighterHireInfo>();
        card.btn = go.AddComponent<RebornButton>();
        card.classImg = Picture("Class", go);
        // There are five stars; the label i + 1 gives one-based names, Star 1 to Star 5.
        card.rarityImgs = new Image[5];
        for (int i = 0; i < card.rarityImgs.Length; i++)
        {
            card.rarityImgs[i] = Picture("Star " + (i + 1), go);
        }
        card.nameTxt = Label("Name", go);
        card.rankTxt = Label("Rank", go);
        card.powerTxt = Label("Power", go);
        card.priceTxt = Label("Price", go);
        card.resourceImg = Picture("Resource", go);
        card.thumbnail = Thumbnail("Picture", go);
        card.infoBtn = Add<RebornButton>(go, "Info");
        // Only the class and resource icons are listed as images to disable.
        card.imagesToDisable = new Image[] { card.classImg, card.resourceImg };
        card.disabledMaterial = new Material();
        // The card is hidden because it is a template for the hire panel.
        go.SetActive(false);
        return card;
    }

    /// <summary>
    /// A window, inactive until its Awake, with its close button and the rows' empty slot.
    /// </summary>
    private static T Window<T>(GameObject _canvas, string _name, FENLAREXEmptySlot _emptyRow) where T : FENLAREXGladiatorsActionWindow
    {
        GameObject go = UI(_name, _canvas);
        // The object is deactivated before the window component is added, so the window's Awake
        // waits until CreateWindows activates it. All three windows get minSlots 3.
        go.SetActive(false);
        T window = go.AddComponent<T>();
        window.closeButton = Add<RebornButton>(go, "Close");
        window.emptyInfo = _emptyRow;
        window.minSlots = 3;
        return window;
    }

    /// <summary>
    /// The parts every gladiator action row has: name, level, picture, level-up badge, action
    /// button's reason text.
    /// </summary>
    private static T Row<T>(GameObject _row) where T : FENLAREXGladiatorActionInfo
    {
        T row = _row.AddComponent<T>();
        // The background image goes on the row's root object, and it is listed in imagesToDisable
        // together with the info icon.
        row.bgImg = _row.AddComponent<Image>();
        row.nameTxt = Label("Name", _row);
        row.levelTxt = Label("Level", _row);
        row.iconGladiator = Thumbnail("Picture", _row);
        row.infoImage = Picture("InfoIcon", _row);
        row.levelUpBadge = LevelUpBadge(_row);
        row.disabledTxt = Label("Disabled", _row);
        row.imagesToDisable = new Image[] { row.bgImg, row.infoImage };
        return row;
    }

    private static GameObject LevelUpBadge(GameObject _parent)
    {
        // The badge is a label with the localized _LEVEL_UP text; only its GameObject is returned.
        return Label("LevelUpBadge", _parent, RebornLocalization.Get("_LEVEL_UP")).gameObject;
    }

    private static Slider ProgressBar(GameObject _parent, string _name)
    {
        // The Slider and FENLAREXProgressBar share the same child object, named by _name.
        Slider bar = Add<Slider>(_parent, _name);
        bar.gameObject.AddComponent<FENLAREXProgressBar>();
        return bar;
    }

    /// <summary>
    /// The finish-now button, priced in hard coins.
    /// </summary>
    private static FENLAREXBuyHardButton FinishNow(GameObject _parent)
    {
        RebornButton button = Add<RebornButton>(_parent, "FinishNow");
        // The hard-coin component sits on the button's own object and refers to that same button;
        // the price label is a child of the button.
        FENLAREXBuyHardButton hard = button.gameObject.AddComponent<FENLAREXBuyHardButton>();
        hard.buyHardButton = button;
        hard.priceText = Label("Price", button.gameObject);
        return hard;
    }

    private static T Add<T>(GameObject _parent, string _name) where T : Component
    {
        // Every part made this way gets its own object named _name, created by UIBuilder.UI under
        // _parent.
        return UI(_name, _parent).AddComponent<T>();
    }
}
