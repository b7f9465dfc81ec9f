using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// T1: holding a tooltip button opens its panel beside it with the texts filled in, and releasing
/// closes it; then the panels whose rules differ.
/// </summary>
public class TooltipTests : GameTest
{
    private static GameObject UI(string _name, Transform _parent)
    {
        GameObject go = new GameObject(_name);
        go.SetActive(false);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(_parent, false);
        return go;
    }

    private static Text Label(string _name, Transform _parent)
    {
        GameObject go = UI(_name, _parent);
        go.SetActive(true);
        return go.AddComponent<Text>();
    }

    /// <summary>
    /// A description panel and its button, built as a window's prefab holds them.
    /// </summary>
    private static T DescriptionPanel<T>(GameObject _canvas) where T : GeneralDescriptionTooltip
    {
        GameObject go = UI("DescriptionTooltip", _canvas.transform);
        T panel = go.AddComponent<T>();
        panel.resouerceTitle = Label("Title", go.transform);
        panel.descriptionLabel = Label("Description", go.transform);
        go.SetActive(true);
        return panel;
    }

    private static T Button<T>(string _name, GameObject _canvas, Tooltip _panel) where T : FENLAREXTooltipButton
    {
        GameObject go = UI(_name, _canvas.transform);
        go.AddComponent<RebornButton>();
        T button = go.AddComponent<T>();
        button.tooltip = _panel;
        go.SetActive(true);
        return button;
    }

    private static GameObject Canvas()
    {
        Scene.CreateSoundManager();
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    [Fact]
    public void HoldingShowsThePanelAboveTheButtonAndReleasingHidesIt()
    {
        GameObject canvas = Canvas();
        GeneralDescriptionTooltip panel = DescriptionPanel<GeneralDescriptionTooltip>(canvas);
        GeneralTitleAndDescriptionTooltipButton button = Button<GeneralTitleAndDescriptionTooltipButton>("Info", canvas, panel);
        button.titleKey = "_LEVEL";
        button.descriptionKey = "";
        button.transform.position = new Vector3(500f, 400f, 0f);
        Assert.False(panel.gameObject.activeSelf);

        // A tap shorter than the delay never opens the panel.
        EventSystem.Press(button.gameObject);
        Engine.Frame(0.1f);
        EventSystem.Release(button.gameObject);
        Engine.Advance(0.5f);
        Assert.False(panel.gameObject.activeSelf);

        EventSystem.Press(button.gameObject);
        Engine.Advance(0.5f);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("Level", panel.resouerceTitle.text);
        Assert.False(panel.descriptionLabel.gameObject.activeSelf);
        Assert.Equal(new Vector3(500f, 500f, 0f), panel.transform.position);
        Assert.Equal(Vector3.one, panel.transform.localScale);

        EventSystem.Release(button.gameObject);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void ItemPanelShowsItsBonusAndClosesTheOpenPanelWithItsShrink()
    {
        GameObject canvas = Canvas();
        GeneralDescriptionTooltip description = DescriptionPanel<GeneralDescriptionTooltip>(canvas);
        GeneralTitleAndDescriptionTooltipButton info = Button<GeneralTitleAndDescriptionTooltipButton>("Info", canvas, description);
        GameObject go = UI("ItemTooltip", canvas.transform);
        ItemTooltip item = go.AddComponent<ItemTooltip>();
        item.bonusLbl = Label("Bonus", go.transform);
        item.keySpecial = "_RARITY";
        go.SetActive(true);
        ItemTooltipButton slot = Button<ItemTooltipButton>("Slot", canvas, item);
        slot.toolTipPosition = ToolTipManager.TOOLTIP_POSITION.BOTTOM;

        description.Show((RectTransform)info.transform, Vector2.zero, ToolTipManager.TOOLTIP_POSITION.TOP, null);
        EventSystem.Press(slot.gameObject);
        Engine.Advance(0.2f);
        Assert.Equal("Rarity", item.bonusLbl.text);
        // The panel below the button keeps the bottom margin above the screen's edge.
        Assert.Equal(Tooltip.BottomhMargin + 50f, item.transform.position.y);
        Assert.True(description.gameObject.activeSelf);
        Engine.Advance(0.2f);
        Assert.False(description.gameObject.activeSelf);
    }

    [Fact]
    public void TicketPanelNamesTheTicketInItsDescription()
    {
        GameObject canvas = Canvas();
        GameObject go = UI("TicketTooltip", canvas.transform);
        MultiplayerTicketTooltip panel = go.AddComponent<MultiplayerTicketTooltip>();
        panel.resouerceTitle = Label("Title", go.transform);
        panel.descriptionLabel = Label("Description", go.transform);
        go.SetActive(true);
        SpecialResourceTooltipButton button = Button<SpecialResourceTooltipButton>("Ticket", canvas, panel);
        button.resourceType = ResourceTypes.TOKEN_MULTIPLAYER_GOLD;
        button.descriptionKey = "MULTIPLAYER_TICKET_DESC";

        EventSystem.Press(button.gameObject);
        Engine.Advance(0.5f);
        Assert.Equal("Gold ticket", panel.resouerceTitle.text);
        Assert.Equal("Spend a Gold ticket to enter a multiplayer event.", panel.descriptionLabel.text);
    }

    [Fact]
    public void SpecialResourcePanelTakesTheIconColour()
    {
        GameObject canvas = Canvas();
        GameObject managerGo = new GameObject("ResourcesManager");
        managerGo.SetActive(false);
        FENLAREXResourcesManager manager = managerGo.AddComponent<FENLAREXResourcesManager>();
        manager.resourcesDefinition = ScriptableObject.CreateInstance<ResourcesDefinition>();
        FENLAREXResourcesIcons icon = new FENLAREXResourcesIcons();
        icon.type = ResourceTypes.TOKEN_CHALLENGE_GOLD;
        icon.color = Color.yellow;
        manager.resourcesDefinition.icons = new FENLAREXResourcesIcons[] { icon };
        managerGo.SetActive(true);
        GameObject go = UI("SpecialTooltip", canvas.transform);
        SpecialResouerceTooltip panel = go.AddComponent<SpecialResouerceTooltip>();
        panel.resouerceTitle = Label("Title", go.transform);
        panel.descriptionLabel = Label("Description", go.transform);
        go.SetActive(true);
        SpecialResourceTooltipButton button = Button<SpecialResourceTooltipButton>("Token", canvas, panel);
        button.resourceType = ResourceTypes.TOKEN_CHALLENGE_GOLD;
        button.descriptionKey = "CHALLENGE_TOKEN_DESC";

        EventSystem.Press(button.gameObject);
        Engine.Advance(0.5f);
        Assert.Equal("Gold challenge token", panel.resouerceTitle.text);
        Assert.Equal(Color.yellow, panel.resouerceTitle.color);
        Assert.Equal("Won in challenges.", panel.descriptionLabel.text);
    }

    [Fact]
    public void SkillPanelShowsTheLevelsValueAndThePassiveTag()
    {
        GameObject canvas = Canvas();
        GameObject go = UI("SkillTooltip", canvas.transform);
        SkillTooltip panel = go.AddComponent<SkillTooltip>();
        panel.title = Label("Title", go.transform);
        panel.descr = Label("Description", go.transform);
        go.SetActive(true);
        PassiveSkillSO skill = ScriptableObject.CreateInstance<PassiveSkillSO>();
        skill.nameKey = "SKILL_IRON_SKIN";
        skill.descriptionKey = "SKILL_IRON_SKIN_DESC";
        skill.valuesPerLevel = new float[] { 5f, 8f };
        SkillTooltipButton button = Button<SkillTooltipButton>("Skill", canvas, panel);
        button.Initialize(skill, 1);

        EventSystem.Press(button.gameObject);
        Engine.Advance(0.5f);
        Assert.Equal("Iron skin", panel.title.text);
        Assert.Equal("Takes 8% less damagePassive skill", panel.descr.text);
    }

    [Fact]
    public void SubscriptionPanelShowsItsDescription()
    {
        GameObject canvas = Canvas();
        SuscriptionDescriptionTooltip panel = DescriptionPanel<SuscriptionDescriptionTooltip>(canvas);
        GeneralTitleAndDescriptionTooltipButton button = Button<GeneralTitleAndDescriptionTooltipButton>("Vip", canvas, panel);
        button.descriptionKey = "_NEW";

        EventSystem.Press(button.gameObject);
        Engine.Advance(0.5f);
        Assert.Equal("New", panel.descriptionLabel.text);
    }

    [Fact]
    public void HoldingAGladiatorsSkillShowsItsPanelAndAnEmptySlotOpensNothing()
    {
        System.IO.StringWriter output = new System.IO.StringWriter();
        Session session = StartSession(output);
        session.Run("wait 3");
        session.Run("tap GladiatorResidence");
        session.Run("tap Marcus");
        session.Run("hold Skill1");
        session.Run("wait 1");
        Assert.Contains("\"Stuns the enemy 10% of the timeActive skill\"", output.ToString());
        output.GetStringBuilder().Clear();
        session.Run("release Skill1");
        session.Run("hold Skill3");
        Assert.DoesNotContain("Shield bash", output.ToString());
    }

    [Fact]
    public void HoldingShowsTheMissionTokenSubscriptionAndGeneralPanelsFromTheHost()
    {
        System.IO.StringWriter output = new System.IO.StringWriter();
        Session session = StartSession(output);
        session.Run("wait 3");
        // The store stand-in holds no subscription, so the label is shown as a VIP's HUD shows it.
        CityHud.Instance.transform.Find("Vip").gameObject.SetActive(true);
        session.Run("hold Vip");
        Assert.Contains("\"VIP subscription\"\n\"VIP players heal and train their gladiators faster.\"", output.ToString().Replace("\r", ""));
        session.Run("release Vip");
        session.Run("tap Merchant");
        session.Run("hold WoodenChestCost");
        Assert.Contains("\"Wood challenge token\"\n\"Won in challenges.\"", output.ToString().Replace("\r", ""));
        session.Run("back");
        session.Run("hold ClanWarFightButton");
        Assert.Contains("\"Clan War\"\n\"Win matches on the war map", output.ToString().Replace("\r", ""));
        session.Run("hold RoundsFightButton");
        Assert.Contains("\"Rounds match\"\n\"Fight several rounds in a row against the same rivals.\"", output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void HoldingAnItemsSpecialBadgeShowsItsPanelFromTheHost()
    {
        System.IO.StringWriter output = new System.IO.StringWriter();
        Session session = StartSession(output);
        session.Run("wait 3");
        session.Run("tap GladiatorResidence");
        session.Run("tap Marcus");
        session.Run("tap LeftWeaponSlot");
        session.Run("hold SpecialItem");
        session.Run("wait 1");
        Assert.Contains("\"Special item: it gives more than one bonus\"", output.ToString());
        output.GetStringBuilder().Clear();
        session.Run("release SpecialItem");
        Assert.DoesNotContain("Special item:", output.ToString());
    }

    [Fact]
    public void HoldingAFightersNamePlateShowsItsPanelAndThenAnothersAlone()
    {
        System.IO.StringWriter output = new System.IO.StringWriter();
        Session session = StartSession(output);
        session.Run("wait 3");
        session.Run("tap FightButton");
        session.Run("wait 1.5");
        session.Run("hold NamePlate");
        session.Run("wait 0.6");
        Assert.Contains("\"Rank 1 Lv. 2\"\n(icon SWORD_SHIELD)\n\"Health\"\n\"265\"", output.ToString().Replace("\r", ""));
        Assert.Contains("[TooltipHead]\n  \"Rank 1 Lv. 3\"", output.ToString().Replace("\r", ""));
        output.GetStringBuilder().Clear();
        session.Run("release NamePlate");
        Assert.DoesNotContain("[TooltipHead]", output.ToString());
        output.GetStringBuilder().Clear();
        session.Run("hold Arena/EnemySide/Crixus/NamePlate");
        Assert.Contains("\"Health\"\n\"180\"\n\"Damage\"", output.ToString().Replace("\r", ""));
        Assert.DoesNotContain("\"265\"", output.ToString());
    }
}
