using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static UIBuilder;

/// <summary>
/// The rewards' part of the scene: the loot tables and packs (Resources/Loot), the city level-up
/// rewards, the merchant window with its chests and special offer (Resources/Merchant), the
/// rewards window, and the chained-match strip (Match/ChainedMatch). The city's HUD already stands.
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
    private class MerchantColumns
    {
        public MerchantRewardGenerator[] columns;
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
        CityHud.Instance.merchantWindow = CreateMerchantWindow(windows);
        CityHud.Instance.merchantPreviewWindow = CreatePreviewWindow(windows);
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
        Items.ItemPaths items = JsonUtility.FromJson<Items.ItemPaths>(Resources.Load<TextAsset>("Items/NewUserItems").text);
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

    /// <summary>
    /// The merchant: a column for each chest of Merchant/Columns, and the special offer's column. A
    /// held token cost opens the token's panel.
    /// </summary>
    private static MerchantWindow CreateMerchantWindow(GameObject _canvas)
    {
        GameObject go = UI("MerchantWindow", _canvas);
        MerchantWindow window = go.AddComponent<MerchantWindow>();
        window.background = Resources.Load<GameObject>("UI/WindowBackground");
        LocalizedLabel("MerchantTitle", go, "BUILDING_MERCHANT");
        window.closeButton = Button("CloseMerchantButton", go);
        window.buyHardCoins = Button("BuyHardCoinsButton", go);
        window.scroll = go.AddComponent<ScrollRect>();
        window.scroolContent = (RectTransform)UI("Content", go).transform;
        window.offerColumn = CreateOfferColumn(window.scroolContent.gameObject);

        GameObject token = UI("TokenTooltip", go);
        SpecialResouerceTooltip tokenTooltip = token.AddComponent<SpecialResouerceTooltip>();
        tokenTooltip.resouerceTitle = Label("TokenTitle", token, "");
        tokenTooltip.descriptionLabel = Label("TokenDescription", token, "");
        MerchantChestRewardsSO chests = Scene.LoadAsset<MerchantChestRewardsSO>("Merchant/MerchantChests");
        foreach (MerchantRewardGenerator generator in JsonUtility.FromJson<MerchantColumns>(Resources.Load<TextAsset>("Merchant/Columns").text).columns)
        {
            string chestName = Path.GetFileName(generator.chestPrefabPath);
            generator.chestInfoScriptable = chests;
            GameObject columnGo = UI(chestName, window.scroolContent.gameObject);
            MerchantChestColumn column = columnGo.AddComponent<MerchantChestColumn>();
            column.chestRewardGenerator = generator;
            column.chestName = LocalizedLabel(chestName + "Name", columnGo, "").GetComponent<CustomLocalization>();
            column.chestLevel = Label(chestName + "Level", columnGo, "");
            column.cost = Label(chestName + "Cost", columnGo, "");
            column.previewButton = Button(chestName + "Button", columnGo);
            if (generator.kindOfChest == MerchantRewardGenerator.KindOfChest.CHALLENGE)
            {
                column.costTooltip = TooltipButton<SpecialResourceTooltipButton>(column.cost.gameObject, tokenTooltip);
                column.costTooltip.descriptionKey = "CHALLENGE_TOKEN_DESC";
            }
            window.chestColumns.Add(column);
        }
        return window;
    }

    private static ShopOfferColum CreateOfferColumn(GameObject _parent)
    {
        GameObject go = UI("OfferColumn", _parent);
        ShopOfferColum column = go.AddComponent<ShopOfferColum>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Merchant/ShopOfferColumn").text, column);
        GameObject thumbnail = UI("OfferChest", go);
        column.chestThumbnail = thumbnail.AddComponent<Thumbnail>();
        column.chestThumbnail.rawImg = thumbnail.AddComponent<RawImage>();
        column.timer = Label("OfferTimer", go, "");
        column.hardCoinsQuantity = Label("OfferHardCoins", go, "");
        column.scrollcontent = UI("OfferContents", go);
        column.statueReward = CreateOfferRow<ShopOfferRewardsModule>("OfferStatues");
        column.itemReward = CreateOfferRow<ShopOfferRewardsModule>("OfferItems");
        column.forgeStoneReward = CreateOfferRow<ShopOfferRewardsModule>("OfferForgeStones");
        column.transmutableReward = CreateOfferRow<ShopOfferTransmutableRewardModule>("OfferTransmutationStones");
        column.transmutableReward.transmutationStoneImage.AddRange(new Sprite[] { null, null, null, null });
        GameObject buy = UI("BuyOfferButton", go);
        column.buyButton = buy.AddComponent<ShopOfferBuyButtonModule>();
        column.buyButton.priceText = Label("OfferPrice", buy, "");
        column.price = column.buyButton.priceText;
        column.objectsToDisabledColumn.Add(go);
        return column;
    }

    /// <summary>
    /// "Merchant/OfferRows/NAME": a row prefab of the offer's contents, which the column clones.
    /// </summary>
    private static T CreateOfferRow<T>(string _name) where T : ShopOfferRewardsModule
    {
        GameObject go = new GameObject(_name);
        go.AddComponent<RectTransform>();
        T row = go.AddComponent<T>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Merchant/ShopOfferRow").text, row);
        row.rewardImage = go.AddComponent<Image>();
        row.numberOfItems = Label(_name + "Count", go, "");
        row.description = LocalizedLabel(_name + "Description", go, "").GetComponent<CustomLocalization>();
        Resources.Register("Merchant/OfferRows/" + _name, go);
        return row;
    }

    /// <summary>
    /// A chest's preview, shown over the merchant window.
    /// </summary>
    private static MerchantRewardPreviewWindow CreatePreviewWindow(GameObject _canvas)
    {
        GameObject go = UI("MerchantPreviewWindow", _canvas);
        MerchantRewardPreviewWindow window = go.AddComponent<MerchantRewardPreviewWindow>();
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Merchant/PreviewWindow").text, window);
        window.popUpWindow = true;
        window.closeButton = Button("ClosePreviewButton", go);
        window.chestNameKey = LocalizedLabel("PreviewChestName", go, "").GetComponent<CustomLocalization>();
        window.chestLevelValue = Label("PreviewChestLevel", go, "");
        window.chestItemsValue = Label("PreviewChestItems", go, "");
        window.rarityChancesImage = Picture("PreviewRarity", go);
        window.rarityChancesText = LocalizedLabel("PreviewRarityChances", go, "").GetComponent<CustomLocalization>();
        GameObject guarantee = UI("PreviewGuaranteedItem", go);
        window.guaranteeItemsTemplate = guarantee.AddComponent<GuaranteeItemsInModule>();
        window.guaranteeItemsTemplate.icon = guarantee.AddComponent<Image>();
        window.guaranteeItemsTemplate.value = Label("PreviewGuaranteedCount", guarantee, "");
        guarantee.SetActive(false);
        GameObject chest = UI("PreviewChest", go);
        window.chestRenderTexture = chest.AddComponent<RenderTextureImage>();
        window.chestRenderTexture.image = chest.AddComponent<RawImage>();
        GameObject buy = UI("BuyChest", go);
        window.buyButton = buy.AddComponent<FENLAREXMultiResourceButton>();
        window.buyButton.button = Button("BuyChestButton", buy);
        window.buyButton.label = Label("BuyChestLabel", buy, "");
        window.buyButton.timeText = Label("BuyChestTime", buy, "");
        window.buyButton.timeText.enabled = false;
        window.buyButton.costTemplate = Label("BuyChestCost", buy, "");
        return window;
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
}
