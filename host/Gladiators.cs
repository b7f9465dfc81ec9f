using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gladiators' part of the scene: the fighter manager with its tables, the gladiator model
/// prefab and the item definition prefabs it equips, the infirmary and training ground, and the
/// windows of the infirmary, the training ground and the residence.
/// </summary>
public static class Gladiators
{
    /// <summary>
    /// The item lists of a new user, which name every item definition shipped.
    /// </summary>
    private class ItemPaths
    {
        public List<string> armory = new List<string>();
        public List<string> consumables = new List<string>();
    }

    /// <summary>
    /// Adds the fighter manager (with its experience table) and the booster manager to the scene's
    /// managers, and registers the prefabs the gladiators are built from.
    /// </summary>
    public static void AddManagers(GameObject _managers)
    {
        RegisterPrefabs();
        FighterManager fighters = _managers.AddComponent<FighterManager>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Fighters/FighterManager").text, fighters);
        TableExperienceModule experience = _managers.AddComponent<TableExperienceModule>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Fighters/Experience").text, experience);
        fighters.expModule = experience;
        fighters.expModuleOld = experience;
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
        training.fighterAnchor = new GameObject("FighterAnchor").transform;
        training.fighterAnchor.SetParent(training.transform, false);
        training.particlesAnchor = training.fighterAnchor;
        training.hitParticles = new GameObject("HitParticles");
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
        GameObject gladiator = new GameObject("Gladiator");
        gladiator.SetActive(false);
        gladiator.AddComponent<Animator>();
        gladiator.AddComponent<AnimationNotifier>();
        gladiator.AddComponent<FighterStatsMonobehaviourWrapper>();
        gladiator.AddComponent<CityFighter>();
        FXHitContainerCity fx = gladiator.AddComponent<FXHitContainerCity>();
        fx.attackStart = new AudioClip[] { new AudioClip("GladiatorAttack", 0.5f) };
        fx.shouts = new AudioClip[] { new AudioClip("GladiatorShout", 1f) };
        fx.soundFxMetal = new AudioClip[] { new AudioClip("DummyMetal", 0.5f) };
        fx.soundFxGrunt = new AudioClip[] { new AudioClip("GladiatorGrunt", 0.5f) };
        gladiator.AddComponent<FighterCityController>().fxContainer = fx;
        Resources.Register("Fighters/Gladiator", gladiator);
        Resources.Register("Fighters/CityGladiator", new GameObject("CityGladiator"));

        ItemPaths items = JsonUtility.FromJson<ItemPaths>(Resources.Load<TextAsset>("Items/NewUserItems").text);
        foreach (string path in items.armory)
        {
            GameObject go = new GameObject(Path.GetFileName(path));
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>(path).text, go.AddComponent<EquipableItemPrefab>());
            Resources.Register(path, go);
        }
        foreach (string path in items.consumables)
        {
            GameObject go = new GameObject(Path.GetFileName(path));
            string json = Resources.Load<TextAsset>(path).text;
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
        GameObject canvas = new GameObject("Gladiators");
        canvas.AddComponent<Canvas>();
        FENLAREXEmptySlot emptyRow = Child(null, "Empty").AddComponent<FENLAREXEmptySlot>();
        emptyRow.lockImg = Add<Image>(emptyRow.gameObject, "Lock");
        emptyRow.unlockAtLvlTxt = Add<Text>(emptyRow.gameObject, "Text");
        Resources.Register("UI/EmptyGladiatorSlot", emptyRow.gameObject);

        FENLAREXInfirmaryWindow infirmary = Window<FENLAREXInfirmaryWindow>(canvas, "InfirmaryWindow", emptyRow);
        infirmary.capacityText = Add<Text>(infirmary.gameObject, "Capacity");
        GameObject heal = Child(infirmary.gameObject, "HealRow");
        infirmary.defaultInfo = Row<FENLAREXGladiatorInfirmaryInfo>(heal);
        infirmary.defaultInfo.btnInfo = Add<RebornButton>(heal, "Info");
        infirmary.defaultInfo.needHealingGrp = Child(heal, "NeedHealing");
        infirmary.defaultInfo.lifePercentTxt = Add<Text>(infirmary.defaultInfo.needHealingGrp, "Life");
        infirmary.defaultInfo.lifeBar = Add<Slider>(infirmary.defaultInfo.needHealingGrp, "LifeBar");
        infirmary.defaultInfo.timeAndMoneyBackground = Add<Image>(infirmary.defaultInfo.needHealingGrp, "Cost");
        infirmary.defaultInfo.goldToHealTxt = Add<Text>(Child(infirmary.defaultInfo.timeAndMoneyBackground.gameObject, "GoldGroup"), "Gold");
        infirmary.defaultInfo.GoldImg = Add<Image>(infirmary.defaultInfo.goldToHealTxt.transform.parent.gameObject, "GoldIcon").gameObject;
        infirmary.defaultInfo.timeToHealTxt = Add<Text>(Child(infirmary.defaultInfo.timeAndMoneyBackground.gameObject, "TimeGroup"), "Time");
        infirmary.defaultInfo.clockImg = Add<Image>(infirmary.defaultInfo.timeToHealTxt.transform.parent.gameObject, "Clock").gameObject;
        infirmary.defaultInfo.actionButton = Add<RebornButton>(infirmary.defaultInfo.needHealingGrp, "Heal");
        infirmary.defaultInfo.healingGrp = Child(heal, "Healing");
        infirmary.defaultInfo.healingBar = ProgressBar(infirmary.defaultInfo.healingGrp, "HealingBar");
        infirmary.defaultInfo.hardButton = FinishNow(infirmary.defaultInfo.healingGrp);
        heal.SetActive(false);

        FENLAREXTrainingWindow training = Window<FENLAREXTrainingWindow>(canvas, "TrainingWindow", emptyRow);
        training.classImg = Add<Image>(training.gameObject, "Class");
        GameObject train = Child(training.gameObject, "TrainRow");
        FENLAREXGladiatorTrainingInfo row = training.defaultInfo = Row<FENLAREXGladiatorTrainingInfo>(train);
        row.powerGrp = Child(train, "Power");
        row.power = Add<Text>(row.powerGrp, "Value");
        row.extraPower = Add<Text>(row.powerGrp, "Extra");
        row.canTrainGrp = Child(train, "CanTrain");
        row.TrainingProgress = Add<TrainingProgressSlider>(row.canTrainGrp, "Trained");
        row.TrainingProgress.slider = row.TrainingProgress.gameObject.AddComponent<Slider>();
        row.timeAndMoneyBackground = Add<Image>(row.canTrainGrp, "Cost");
        row.goldToTrainTxt = Add<Text>(Child(row.timeAndMoneyBackground.gameObject, "GoldGroup"), "Gold");
        row.timeToTrainTxt = Add<Text>(Child(row.timeAndMoneyBackground.gameObject, "TimeGroup"), "Time");
        row.clock = Add<Image>(row.timeToTrainTxt.transform.parent.gameObject, "Clock");
        row.maxTrained = Add<Text>(row.timeAndMoneyBackground.gameObject, "MaxTrained");
        row.maxTrained.text = RebornLocalization.Get("GLADIATOR_MAX_TRAINED");
        row.levelUp = Add<Text>(row.canTrainGrp, "LevelUp");
        row.actionButton = Add<RebornButton>(row.canTrainGrp, "Train");
        row.trainingGrp = Child(train, "Training");
        row.TrainingBar = ProgressBar(row.trainingGrp, "TrainingBar");
        row.hardButton = FinishNow(row.trainingGrp);
        train.SetActive(false);

        FENLAREXUserFightersWindow residence = Window<FENLAREXUserFightersWindow>(canvas, "ResidenceWindow", emptyRow);
        GameObject fighter = Child(residence.gameObject, "FighterRow");
        AvailableGladiatorInfo info = residence.defaultInfo = fighter.AddComponent<AvailableGladiatorInfo>();
        info.btn = fighter.AddComponent<RebornButton>();
        info.availableGrp = Child(fighter, "Available");
        info.gladiatorNameTxt = Add<Text>(info.availableGrp, "Name");
        info.rankLvlTxt = Add<Text>(info.availableGrp, "Level");
        info.powerTxt = Add<Text>(info.availableGrp, "Power");
        info.gladiatorClassImg = Add<Image>(info.availableGrp, "Class");
        info.gladiatorThumb = Thumbnail(info.availableGrp);
        info.gladiatorThumb.gameObject.AddComponent<ScrollAutoHideElement>().element = info.gladiatorThumb;
        info.healthSlider = Add<Slider>(info.availableGrp, "Health");
        info.expSlider = Add<Slider>(info.availableGrp, "Experience");
        info.levelUpBadge = LevelUpBadge(info.availableGrp);
        info.weaponBadge = Add<BetterWeaponAvailableBadge>(info.availableGrp, "BetterWeapon");
        info.statusGrp = Child(info.availableGrp, "Status");
        info.statusTxt = Add<Text>(info.statusGrp, "Text");
        info.statusImg = Add<Image>(info.statusGrp, "Icon");
        info.emptySlot = Object.Instantiate(emptyRow, fighter.transform);
        fighter.SetActive(false);
        FighterHirePanel hire = Add<FighterHirePanel>(residence.gameObject, "Hire");
        hire.residenceWindow = residence;
        hire.cardTemplate = HireCard(hire.gameObject);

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
        GameObject go = Child(_panel, "HireCard");
        FighterHireInfo card = go.AddComponent<FighterHireInfo>();
        card.btn = go.AddComponent<RebornButton>();
        card.classImg = Add<Image>(go, "Class");
        card.rarityImgs = new Image[5];
        for (int i = 0; i < card.rarityImgs.Length; i++)
        {
            card.rarityImgs[i] = Add<Image>(go, "Star " + (i + 1));
        }
        card.nameTxt = Add<Text>(go, "Name");
        card.rankTxt = Add<Text>(go, "Rank");
        card.powerTxt = Add<Text>(go, "Power");
        card.priceTxt = Add<Text>(go, "Price");
        card.resourceImg = Add<Image>(go, "Resource");
        card.thumbnail = Thumbnail(go);
        card.infoBtn = Add<RebornButton>(go, "Info");
        card.imagesToDisable = new Image[] { card.classImg, card.resourceImg };
        card.disabledMaterial = new Material();
        go.SetActive(false);
        return card;
    }

    /// <summary>
    /// A window, inactive until its Awake, with its close button and the rows' empty slot.
    /// </summary>
    private static T Window<T>(GameObject _canvas, string _name, FENLAREXEmptySlot _emptyRow) where T : FENLAREXGladiatorsActionWindow
    {
        GameObject go = Child(_canvas, _name);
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
        row.bgImg = _row.AddComponent<Image>();
        row.nameTxt = Add<Text>(_row, "Name");
        row.levelTxt = Add<Text>(_row, "Level");
        row.iconGladiator = Thumbnail(_row);
        row.infoImage = Add<Image>(_row, "InfoIcon");
        row.levelUpBadge = LevelUpBadge(_row);
        row.disabledTxt = Add<Text>(_row, "Disabled");
        row.imagesToDisable = new Image[] { row.bgImg, row.infoImage };
        return row;
    }

    private static Thumbnail Thumbnail(GameObject _parent)
    {
        Thumbnail thumbnail = Add<Thumbnail>(_parent, "Picture");
        thumbnail.gameObject.AddComponent<RectTransform>();
        thumbnail.rawImg = thumbnail.gameObject.AddComponent<RawImage>();
        return thumbnail;
    }

    private static GameObject LevelUpBadge(GameObject _parent)
    {
        Text badge = Add<Text>(_parent, "LevelUpBadge");
        badge.text = RebornLocalization.Get("_LEVEL_UP");
        return badge.gameObject;
    }

    private static Slider ProgressBar(GameObject _parent, string _name)
    {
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
        FENLAREXBuyHardButton hard = button.gameObject.AddComponent<FENLAREXBuyHardButton>();
        hard.buyHardButton = button;
        hard.priceText = Add<Text>(button.gameObject, "Price");
        return hard;
    }

    private static T Add<T>(GameObject _parent, string _name) where T : Component
    {
        return Child(_parent, _name).AddComponent<T>();
    }

    private static GameObject Child(GameObject _parent, string _name)
    {
        GameObject go = new GameObject(_name);
        if (_parent != null)
        {
            go.transform.SetParent(_parent.transform, false);
        }
        return go;
    }
}
