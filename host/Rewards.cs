using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rewards' part of the scene: the loot tables and packs (Resources/Loot), the city level-up
/// rewards, the shop and its special offers (Resources/Merchant), the rewards window, and the
/// chained-match strip (Match/ChainedMatch). The city's HUD already stands.
/// </summary>
public static class Rewards
{
    /// <summary>
    /// The references of the city level-up rewards, which a Unity asset holds and a JSON file
    /// names by path: the type and path of each fixed reward, and each random reward's table.
    /// </summary>
    [Serializable]
    private class RewardReference
    {
        public string rewardSO;
        public string rewardPath;
        public string tablePath;
    }

    [Serializable]
    private class ReferenceArray
    {
        public RewardReference[] array;
    }

    [Serializable]
    private class LevelReferences
    {
        public ReferenceArray fixedRewards;
        public ReferenceArray randomRewards;
    }

    [Serializable]
    private class CityLevelUpReferences
    {
        public LevelReferences[] levels;
    }

    /// <summary>
    /// The item lists of a new user, which name every item definition shipped.
    /// </summary>
    [Serializable]
    private class ItemPaths
    {
        public List<string> armory = new List<string>();
        public List<string> consumables = new List<string>();
    }

    /// <summary>
    /// A chained match and how far the player got in it.
    /// </summary>
    [Serializable]
    private class ChainedMatchProgress
    {
        public SerializableChainedMatch match;
        public int stage;
        public int round;
    }

    public static void Create()
    {
        RegisterLoot();
        RegisterCityLevelUpRewards();

        GameObject managers = new GameObject("ShopManagers");
        managers.SetActive(false);
        managers.AddComponent<ShopManager>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Merchant/ShopOffers").text, managers.AddComponent<ShopOffersManager>());

        GameObject windows = Canvas("RewardsWindows");
        RewardsWindow rewards = CreateRewardsWindow(windows);
        CityHud.Instance.merchantRewardsWindow = rewards;
        CityHud.Instance.pendingRewardsWindow = rewards;
        CityHud.Instance.giftRewardsWindow = rewards;
        CreateChainedMatch(windows);
        managers.SetActive(true);
        windows.SetActive(true);
    }

    /// <summary>
    /// Every item definition becomes a loot of its own path; the loot tables and packs are built
    /// from Resources/Loot; the chests are blank models.
    /// </summary>
    private static void RegisterLoot()
    {
        ItemPaths items = JsonUtility.FromJson<ItemPaths>(Resources.Load<TextAsset>("Items/NewUserItems").text);
        foreach (string path in items.armory.Concat(items.consumables))
        {
            Resources.Load<GameObject>(path).AddComponent<AutoDynamicLootItem>().lootInfoPath = path;
        }
        CreateLoot<AutoWeaponLootTable>("Loot/MerchantWeapons");
        CreateLoot<AutoConsumableLootTable>("Loot/MerchantConsumables");
        CreateLoot<StaticLootTable>("Loot/CityLevelUp");
        CreateLoot<ResourcesPackLootItem>("Loot/GoldPack");
        foreach (string chest in new string[] { "WoodenChest", "RoyalChest", "OfferChest" })
        {
            Resources.Register("Merchant/Chests/" + chest, new GameObject(chest));
        }
    }

    private static void CreateLoot<T>(string _path) where T : GenericLootInfo
    {
        GameObject go = new GameObject(Path.GetFileName(_path));
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>(_path).text, go.AddComponent<T>());
        Resources.Register(_path, go);
    }

    /// <summary>
    /// "City/CityLevelUpRewards", with its rewards and tables found from the paths its JSON names.
    /// </summary>
    private static void RegisterCityLevelUpRewards()
    {
        string json = Resources.Load<TextAsset>("City/CityLevelUpRewards").text;
        CityLevelUpRewardsSO asset = ScriptableObject.CreateInstance<CityLevelUpRewardsSO>();
        JsonUtility.FromJsonOverwrite(json, asset);
        CityLevelUpReferences references = JsonUtility.FromJson<CityLevelUpReferences>(json);
        for (int i = 0; i < asset.levels.Length; i++)
        {
            RewardReference[] fixedRewards = references.levels[i].fixedRewards.array;
            for (int j = 0; j < fixedRewards.Length; j++)
            {
                asset.levels[i].fixedRewards.array[j].LoadAndIni(typeof(RewardSO).Assembly.GetType(fixedRewards[j].rewardSO), fixedRewards[j].rewardPath);
            }
            RewardReference[] randomRewards = references.levels[i].randomRewards.array;
            for (int j = 0; j < randomRewards.Length; j++)
            {
                asset.levels[i].randomRewards.array[j].table = Resources.Load<GameObject>(randomRewards[j].tablePath);
            }
        }
        Resources.Register("City/CityLevelUpRewards", asset);
    }

    private static RewardsWindow CreateRewardsWindow(GameObject _canvas)
    {
        GameObject go = UI("RewardsWindow", _canvas);
        RewardsWindow window = go.AddComponent<RewardsWindow>();
        window.background = Resources.Load<GameObject>("UI/WindowBackground");
        window.message = Label("RewardsMessage", go, "");
        window.rewardTemplate = Label("Reward", go, "");
        window.claimButton = Button("ClaimRewardsButton", go);
        window.closeButton = Button("CloseRewardsButton", go);
        return window;
    }

    /// <summary>
    /// The strip of the chained match in Match/ChainedMatch, which a button shows at the
    /// headquarters' level, as the match windows would.
    /// </summary>
    private static void CreateChainedMatch(GameObject _canvas)
    {
        GameObject panel = UI("ChainedMatchPanel", _canvas);
        GameObject viewport = UI("ChainedMatchViewport", panel);
        GameObject strip = UI("ChainedMatchStrip", viewport);
        ChainedModule module = strip.AddComponent<ChainedModule>();
        module.startBar = ArrowBar("ChainedStart", strip, "start");
        module.stageTemplate = Stage("ChainedStage", strip, "");
        module.checkpointTemplate = Stage("ChainedCheckpoint", strip, "checkpoint ");
        module.roundTemplate = ScrollBar("ChainedRound", strip, "round");
        module.barTemplate = ScrollBar("ChainedBar", strip, "->");
        module.finalBar = ArrowBar("ChainedEnd", strip, "end");
        Button("CloseChainedMatchButton", panel).OnClickEvent += (_source) => panel.SetActive(false);
        panel.SetActive(false);

        ChainedMatchProgress progress = JsonUtility.FromJson<ChainedMatchProgress>(Resources.Load<TextAsset>("Match/ChainedMatch").text);
        Button("ChainedMatchButton", _canvas).OnClickEvent += (_source) =>
        {
            panel.SetActive(true);
            module.Initialize(progress.match, progress.stage, progress.round, true, CityManager.Instance.FindBuilding(UniqueBuildingTypes.HEADQUARTERS).GetLevel());
        };
    }

    /// <summary>
    /// A marker: its text, and its blue part, which reads "played".
    /// </summary>
    private static Image Blue(GameObject _parent)
    {
        Image blue = Picture(_parent.name + "Played", _parent);
        Label(_parent.name + "PlayedText", blue.gameObject, "played");
        return blue;
    }

    private static ChainedModuleScrollStage Stage(string _name, GameObject _parent, string _prefix)
    {
        GameObject go = UI(_name, _parent);
        ChainedModuleScrollStage stage = go.AddComponent<ChainedModuleScrollStage>();
        Label(_name + "Kind", go, _prefix + "stage");
        stage.stageNumber = Label(_name + "Number", go, "");
        stage.blueImg = Blue(go);
        return stage;
    }

    private static ChainedModuleScrollBar ScrollBar(string _name, GameObject _parent, string _text)
    {
        GameObject go = UI(_name, _parent);
        ChainedModuleScrollBar bar = go.AddComponent<ChainedModuleScrollBar>();
        Label(_name + "Text", go, _text);
        bar.blueBgprev = Blue(go);
        bar.arrow = Picture(_name + "Arrow", go);
        return bar;
    }

    private static ChainedModuleArrowBar ArrowBar(string _name, GameObject _parent, string _text)
    {
        GameObject go = UI(_name, _parent);
        ChainedModuleArrowBar bar = go.AddComponent<ChainedModuleArrowBar>();
        Label(_name + "Text", go, _text);
        bar.blueImg = Blue(go);
        return bar;
    }

    private static GameObject Canvas(string _name)
    {
        GameObject go = new GameObject(_name);
        go.SetActive(false);
        go.AddComponent<Canvas>();
        return go;
    }

    /// <summary>
    /// An active UI object under _parent.
    /// </summary>
    private static GameObject UI(string _name, GameObject _parent)
    {
        GameObject go = new GameObject(_name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(_parent.transform, false);
        return go;
    }

    private static Text Label(string _name, GameObject _parent, string _text)
    {
        Text text = UI(_name, _parent).AddComponent<Text>();
        text.text = _text;
        return text;
    }

    private static Image Picture(string _name, GameObject _parent)
    {
        return UI(_name, _parent).AddComponent<Image>();
    }

    private static RebornButton Button(string _name, GameObject _parent)
    {
        GameObject go = UI(_name, _parent);
        go.AddComponent<Image>();
        return go.AddComponent<RebornButton>();
    }
}
