/*
 * Builds tooltip panels and their buttons in code under a canvas, then presses and releases them
 * through the event system. It checks when a panel opens, where it sits, and what text and colour
 * it shows. Early tests wire single panels directly. The last three call Begin, run game commands,
 * and search the printed UI output for the host's own tooltips. Timing always follows the press: a
 * short tap opens nothing, while a press held for 0.5 seconds opens the panel.
 */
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
    /// <summary>
    /// A canvas, inactive until the test has built its panels and buttons, as a window's prefab
    /// holds them.
    /// </summary>
    private static GameObject Canvas()
    {
        // Every tooltip test gets a sound manager in the scene before the canvas is made.
        Scene.CreateSoundManager();
        return UIBuilder.Canvas("Canvas");
    }

    private static T Button<T>(string _name, GameObject _canvas, Tooltip _panel) where T : FENLAREXTooltipButton
    {
        // Wraps a new UI object named _name under the canvas into a button of type T that opens
        // _panel.
        return UIBuilder.TooltipButton<T>(UIBuilder.UI(_name, _canvas), _panel);
    }

    [Fact]
    public void HoldingShowsThePanelAboveTheButtonAndReleasingHidesIt()
    {
        GameObject canvas = Canvas();
        GeneralDescriptionTooltip panel = UIBuilder.DescriptionTooltip<GeneralDescriptionTooltip>("DescriptionTooltip", canvas);
        GeneralTitleAndDescriptionTooltipButton button = Button<GeneralTitleAndDescriptionTooltipButton>("Info", canvas, panel);
        button.titleKey = "_LEVEL";
        // An empty description key makes the panel hide its description label, as asserted after
        // the hold.
        button.descriptionKey = "";
        // The button sits at (500, 400); the held panel is expected 100 units higher, at (500,
        // 500).
        button.transform.position = new Vector3(500f, 400f, 0f);
        canvas.SetActive(true);
        Assert.False(panel.gameObject.activeSelf);

        // A tap shorter than the delay never opens the panel.
        EventSystem.Press(button.gameObject);
        Engine.Frame(0.1f);
        EventSystem.Release(button.gameObject);
        // After the early release, a further half second still must not open the panel, so
        // releasing cancels the pending open.
        Engine.Advance(0.5f);
        Assert.False(panel.gameObject.activeSelf);

        EventSystem.Press(button.gameObject);
        Engine.Advance(0.5f);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("Level", panel.resouerceTitle.text);
        Assert.False(panel.descriptionLabel.gameObject.activeSelf);
        Assert.Equal(new Vector3(500f, 500f, 0f), panel.transform.position);
        // After the 0.5 s hold the panel is already at full scale.
        Assert.Equal(Vector3.one, panel.transform.localScale);

        EventSystem.Release(button.gameObject);
        // Release hides the panel at once, with no frame advanced.
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void APanelThatDoesNotAnimateClosesWhenAnotherOpens()
    {
        GameObject canvas = Canvas();
        GeneralDescriptionTooltip still = UIBuilder.DescriptionTooltip<GeneralDescriptionTooltip>("Still", canvas);
        // Only this panel has animation turned off; the test expects it to close when the other
        // button's panel opens.
        still.animated = false;
        GeneralDescriptionTooltip other = UIBuilder.DescriptionTooltip<GeneralDescriptionTooltip>("Other", canvas);
        GeneralTitleAndDescriptionTooltipButton first = Button<GeneralTitleAndDescriptionTooltipButton>("First", canvas, still);
        GeneralTitleAndDescriptionTooltipButton second = Button<GeneralTitleAndDescriptionTooltipButton>("Second", canvas, other);
        // Both buttons share the same title and an empty description, so only the panels they open
        // differ.
        first.titleKey = second.titleKey = "_LEVEL";
        first.descriptionKey = second.descriptionKey = "";
        canvas.SetActive(true);

        EventSystem.Press(first.gameObject);
        Engine.Advance(0.5f);
        Assert.True(still.gameObject.activeSelf);
        EventSystem.Press(second.gameObject);
        Engine.Advance(0.5f);
        Assert.True(other.gameObject.activeSelf);
        Assert.False(still.gameObject.activeSelf);
    }

    [Fact]
    public void TicketPanelNamesTheTicketInItsDescription()
    {
        GameObject canvas = Canvas();
        GameObject go = UIBuilder.UI("TicketTooltip", canvas);
        MultiplayerTicketTooltip panel = go.AddComponent<MultiplayerTicketTooltip>();
        panel.resouerceTitle = UIBuilder.Label("Title", go);
        panel.descriptionLabel = UIBuilder.Label("Description", go);
        SpecialResourceTooltipButton button = Button<SpecialResourceTooltipButton>("Ticket", canvas, panel);
        // The gold multiplayer token type supplies the "Gold ticket" title, and that name also
        // appears in the description text.
        button.resourceType = ResourceTypes.TOKEN_MULTIPLAYER_GOLD;
        button.descriptionKey = "MULTIPLAYER_TICKET_DESC";

        canvas.SetActive(true);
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
        // The manager object stays inactive while its definition and icon list are filled in;
        // activation comes only after that.
        managerGo.SetActive(false);
        FENLAREXResourcesManager manager = managerGo.AddComponent<FENLAREXResourcesManager>();
        manager.resourcesDefinition = ScriptableObject.CreateInstance<ResourcesDefinition>();
        FENLAREXResourcesIcons icon = new FENLAREXResourcesIcons();
        icon.type = ResourceTypes.TOKEN_CHALLENGE_GOLD;
        icon.color = Color.yellow;
        manager.resourcesDefinition.icons = new FENLAREXResourcesIcons[] { icon };
        managerGo.SetActive(true);
        GameObject go = UIBuilder.UI("SpecialTooltip", canvas);
        SpecialResouerceTooltip panel = go.AddComponent<SpecialResouerceTooltip>();
        panel.resouerceTitle = UIBuilder.Label("Title", go);
        panel.descriptionLabel = UIBuilder.Label("Description", go);
        SpecialResourceTooltipButton button = Button<SpecialResourceTooltipButton>("Token", canvas, panel);
        button.resourceType = ResourceTypes.TOKEN_CHALLENGE_GOLD;
        button.descriptionKey = "CHALLENGE_TOKEN_DESC";

        canvas.SetActive(true);
        EventSystem.Press(button.gameObject);
        Engine.Advance(0.5f);
        Assert.Equal("Gold challenge token", panel.resouerceTitle.text);
        // The title label takes the icon's yellow from the resource definition, and its text comes
        // from the token type.
        Assert.Equal(Color.yellow, panel.resouerceTitle.color);
        Assert.Equal("Won in challenges.", panel.descriptionLabel.text);
    }

    [Fact]
    public void SkillPanelShowsTheLevelsValueAndThePassiveTag()
    {
        GameObject canvas = Canvas();
        GameObject go = UIBuilder.UI("SkillTooltip", canvas);
        SkillTooltip panel = go.AddComponent<SkillTooltip>();
        panel.title = UIBuilder.Label("Title", go);
        panel.descr = UIBuilder.Label("Description", go);
        PassiveSkillSO skill = ScriptableObject.CreateInstance<PassiveSkillSO>();
        skill.nameKey = "SKILL_IRON_SKIN";
        skill.descriptionKey = "SKILL_IRON_SKIN_DESC";
        // One value per level: index 0 is 5 and index 1 is 8.
        skill.valuesPerLevel = new float[] { 5f, 8f };
        SkillTooltipButton button = Button<SkillTooltipButton>("Skill", canvas, panel);
        // Level 1 selects 8, so the description reads "8%" and not "5%"; the "Passive skill" tag
        // follows directly with no separator.
        button.Initialize(skill, 1);

        canvas.SetActive(true);
        EventSystem.Press(button.gameObject);
        Engine.Advance(0.5f);
        Assert.Equal("Iron skin", panel.title.text);
        Assert.Equal("Takes 8% less damagePassive skill", panel.descr.text);
    }

    [Fact]
    public void HoldingAGladiatorsSkillShowsItsPanelAndAnEmptySlotOpensNothing()
    {
        // Begin starts a session whose printed UI goes to output; session and output are used by
        // the commands below.
        Begin();
        session.Run("tap GladiatorResidence");
        session.Run("tap Marcus");
        session.Run("hold Skill1");
        session.Run("wait 1");
        // After a one-second hold the active skill's text and its "Active skill" tag are printed
        // together.
        Assert.Contains("\"Stuns the enemy 10% of the timeActive skill\"", output.ToString());
        // The output is cleared so the later check sees only what happens after the release.
        output.GetStringBuilder().Clear();
        session.Run("release Skill1");
        session.Run("hold Skill3");
        // Skill3 is an empty slot, so holding it prints no skill name.
        Assert.DoesNotContain("Shield bash", output.ToString());
    }

    [Fact]
    public void HoldingShowsTheMissionTokenSubscriptionAndGeneralPanelsFromTheHost()
    {
        Begin();
        // The store stand-in holds no subscription, so the label is shown as a VIP's HUD shows it.
        CityHud.Instance.transform.Find("Vip").gameObject.SetActive(true);
        session.Run("hold Vip");
        // Removing "\r" normalises line endings so the expected newline-joined lines match on any
        // platform.
        Assert.Contains("\"VIP subscription\"\n\"VIP players heal and train their gladiators faster.\"", output.ToString().Replace("\r", ""));
        session.Run("release Vip");
        session.Run("tap Merchant");
        session.Run("hold WoodenChestCost");
        Assert.Contains("\"Wood challenge token\"\n\"Won in challenges.\"", output.ToString().Replace("\r", ""));
        // Leaves the merchant screen before the fight buttons are held.
        session.Run("back");
        session.Run("hold ClanWarFightButton");
        Assert.Contains("\"Clan War\"\n\"Win matches on the war map", output.ToString().Replace("\r", ""));
        session.Run("hold RoundsFightButton");
        Assert.Contains("\"Rounds match\"\n\"Fight several rounds in a row against the same rivals.\"", output.ToString().Replace("\r", ""));
    }

    [Fact]
    public void HoldingAnItemsSpecialBadgeShowsItsPanelFromTheHost()
    {
        Begin();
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
        Begin();
        session.Run("tap FightButton");
        session.Run("wait 1.5");
        session.Run("hold NamePlate");
        session.Run("wait 0.6");
        // The held plate prints the fighter's level, icon and health of 265; a separate
        // TooltipHead block shows a level 3 entry.
        Assert.Contains("\"Rank 1 Lv. 2\"\n(icon SWORD_SHIELD)\n\"Health\"\n\"265\"", output.ToString().Replace("\r", ""));
        Assert.Contains("[TooltipHead]\n  \"Rank 1 Lv. 3\"", output.ToString().Replace("\r", ""));
        output.GetStringBuilder().Clear();
        session.Run("release NamePlate");
        // Releasing the plate removes the TooltipHead block from what is printed.
        Assert.DoesNotContain("[TooltipHead]", output.ToString());
        output.GetStringBuilder().Clear();
        // The full path picks the enemy fighter's plate rather than the first NamePlate found.
        session.Run("hold Arena/EnemySide/Crixus/NamePlate");
        Assert.Contains("\"Health\"\n\"180\"\n\"Damage\"", output.ToString().Replace("\r", ""));
        // The enemy panel shows 180 health and none of the earlier fighter's 265, so its content
        // is replaced and not appended.
        Assert.DoesNotContain("\"265\"", output.ToString());
    }
}
