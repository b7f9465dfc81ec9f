/*
 * Builds the match side of the scene from code. Create puts five managers on one inactive object
 * and wires the arena, camera, prefabs and windows into CombatManager and the city HUD. It then
 * activates the managers and only afterwards wires the menu buttons, where the clan war button
 * reads ClanWarsManager.Instance. The builders for the fighter, combat HUD and AR combat register
 * their objects under Match/ paths, while the end screen, the AR photo scene and the city windows
 * are built once and kept. The fighter tooltip reuses StatRow and DetailSlot from Items.
 */
using UnityEngine;
using UnityEngine.UI;
using static UIBuilder;

/// <summary>
/// The match's part of the scene: its managers, the arena with its camera, the fighter prefab, the
/// combat HUD with the intro, the AR combat screen, the end screen, and the city's match menu with
/// the events and ranking windows.
/// </summary>
public static class Match
{
    public static void Create()
    {
        // The managers stay inactive while their fields are filled below.
        GameObject managers = new GameObject("MatchManagers");
        managers.SetActive(false);
        CombatManager combat = managers.AddComponent<CombatManager>();
        managers.AddComponent<ClanWarsManager>();
        managers.AddComponent<RecordVideoManager>();
        managers.AddComponent<SeasonEventsManager>();
        VisitCityManager visit = managers.AddComponent<VisitCityManager>();

        GameObject menu = Canvas("MatchMenu");
        GameObject windows = Canvas("MatchWindows");
        // The visit banner, with its label and return button, sits on the windows canvas but is
        // wired into VisitCityManager.
        visit.visitBanner = UI("VisitBanner", windows);
        visit.visitLabel = Label("VisitLabel", visit.visitBanner, "");
        visit.returnButton = Button("ReturnHomeButton", visit.visitBanner);

        // The combat camera sits 1 up and 10 back from the origin. Under Arena, the player side is
        // 5 to the left and the enemy side 2 to the right, so the sides are 7 apart and not
        // centered on the camera's x.
        combat.CombatCamera = new GameObject("CombatCamera");
        combat.CombatCamera.AddComponent<Camera>();
        combat.CombatCamera.transform.position = new Vector3(0f, 1f, -10f);
        GameObject arena = new GameObject("Arena");
        combat.playerSide = new GameObject("PlayerSide").transform;
        combat.playerSide.SetParent(arena.transform, false);
        combat.playerSide.localPosition = new Vector3(-5f, 0f, 0f);
        combat.enemySide = new GameObject("EnemySide").transform;
        combat.enemySide.SetParent(arena.transform, false);
        combat.enemySide.localPosition = new Vector3(2f, 0f, 0f);
        // One fighter tooltip on the windows canvas is built first and passed in, so every fighter
        // built from the prefab opens that same panel.
        combat.fighterPrefab = CreateFighterPrefab(CreateFighterTooltip(windows));
        combat.hudPrefab = CreateHud();
        combat.arCombatPrefab = CreateArCombat();
        combat.endGameWindow = CreateEndGameWindow();
        // cityUi is the match menu canvas.
        combat.cityUi = menu;

        FENLAREXRankingWindow ranking = CreateRankingWindow(windows);
        MultiplayerEventsWindow events = CreateEventsWindow(windows);
        // The city HUD is found in the scene, and its fields are set without a check, so it must
        // exist.
        CityHud cityHud = Object.FindObjectOfType<CityHud>();
        GameObject clan = UI("ClanWindow", windows);
        cityHud.clanWindow = clan.AddComponent<ClanWindow>();
        cityHud.clanWindow.closeButton = Button("ClanCloseButton", clan);
        cityHud.clanWindow.clanNameLabel = Label("ClanName", clan, "");
        GameObject war = UI("ClanWarInfoWindow", windows);
        cityHud.clanWarInfoWindow = war.AddComponent<ClanWarInfoWindow>();
        cityHud.clanWarInfoWindow.closeButton = Button("ClanWarInfoCloseButton", war);
        cityHud.clanWarInfoWindow.standingLabel = Label("ClanWarStanding", war, "");
        ARFsm arPhoto = CreateArPhoto();
        // The managers are activated before the menu buttons are wired, because the clan war
        // button below reads ClanWarsManager.Instance when its delegate is made.
        managers.SetActive(true);

        // Two description tooltips on the menu are shared by all three fight buttons; Mission
        // gives each button both.
        GeneralDescriptionTooltip randomMission = DescriptionTooltip<GeneralDescriptionTooltip>("RandomMissionTooltip", menu);
        GeneralDescriptionTooltip roundsMission = DescriptionTooltip<GeneralDescriptionTooltip>("RoundsMissionTooltip", menu);
        // Each lambda reads CombatManager.Instance at tap time, not now. The AR fight differs from
        // the plain fight only in its last argument being true.
        Mission(ButtonAction("FightButton", menu, () => CombatManager.Instance.StartMatch(MatchMode.DEFAULT, null, false)), MatchMode.DEFAULT, randomMission, roundsMission);
        Mission(ButtonAction("RoundsFightButton", menu, () => CombatManager.Instance.StartMatch(MatchMode.ROUNDS, null, false)), MatchMode.ROUNDS, randomMission, roundsMission);
        // The AR fight button uses DEFAULT mode, so its mission panel follows the plain fight's.
        Mission(ButtonAction("ArFightButton", menu, () => CombatManager.Instance.StartMatch(MatchMode.DEFAULT, null, true)), MatchMode.DEFAULT, randomMission, roundsMission);
        // The method group is bound now, so ClanWarsManager.Instance must be non-null here or
        // creating the delegate throws.
        GeneralTitleAndDescriptionTooltipButton clanWar = TooltipButton<GeneralTitleAndDescriptionTooltipButton>(ButtonAction("ClanWarFightButton", menu, ClanWarsManager.Instance.StartWarMatch), DescriptionTooltip<GeneralDescriptionTooltip>("ClanWarTooltip", menu));
        clanWar.titleKey = "CLAN_WAR_EVENT";
        clanWar.descriptionKey = "CLAN_WAR_EVENT_INFO";
        // events.Open and ranking.Open are bound to the window objects built above.
        ButtonAction("EventsButton", menu, events.Open);
        ButtonAction("RankingButton", menu, ranking.Open);
        // This button is the only thing that shows the AR photo scene, which was built inactive
        // and is not registered.
        ButtonAction("ArPhotoButton", menu, () => arPhoto.gameObject.SetActive(true));
        menu.SetActive(true);
        windows.SetActive(true);
    }

    /// <summary>
    /// "Match/CombatFighter": a fighter with its name plate, life bar and portrait on a world canvas.
    /// </summary>
    private static CombatFighter CreateFighterPrefab(FighterTooltip _tooltip)
    {
        // Built inactive and registered under Match/CombatFighter. The Canvas sits on the
        // fighter's own object, above its plate, bar and portrait.
        GameObject go = new GameObject("CombatFighter");
        go.SetActive(false);
        go.AddComponent<Canvas>();
        CombatFighter fighter = go.AddComponent<CombatFighter>();
        GameObject plate = UI("NamePlate", go);
        // The plate's Text is on the plate object itself, and the plate is also the tooltip button
        // for _tooltip.
        plate.AddComponent<FighterNameInfo>().nameLabel = plate.AddComponent<Text>();
        TooltipButton<FENLAREXTooltipButton>(plate, _tooltip);
        GameObject bar = UI("LifeBar", go);
        bar.AddComponent<LifeBar>().bar = bar.AddComponent<Slider>();
        Thumbnail thumbnail = Thumbnail("Portrait", go);
        // CombatFighterInfo sits on the portrait and points back to it.
        thumbnail.gameObject.AddComponent<CombatFighterInfo>().fighterThumbnail = thumbnail;
        Resources.Register("Match/CombatFighter", go);
        return fighter;
    }

    /// <summary>
    /// The panel a held name plate opens: the fighter's power, name, rank, main stats, skills and gear.
    /// </summary>
    private static FighterTooltip CreateFighterTooltip(GameObject _canvas)
    {
        // Built inactive while every part is wired, then activated.
        GameObject go = UI("FighterTooltip", _canvas);
        go.SetActive(false);
        FighterTooltip panel = go.AddComponent<FighterTooltip>();
        panel.powerLabel = Label("Power", go, "");
        panel.nameLabel = Label("Name", go, "");
        panel.rankAndLevel = Label("Rank", go, "");
        panel.classIcon = Picture("Class", go);
        // The main stats are the health, damage and armor stat assets loaded by Stat, in that
        // order.
        panel.mainStats = new FighterStatSO[] { Stat(StatType.HEALTH), Stat(StatType.DAMAGE), Stat(StatType.ARMOR) };
        panel.statDetailTemplate = Items.StatRow("Stat", UI("Stats", go));
        panel.skillsHeader = Label("SkillsHeader", go, "Skills").gameObject;
        panel.skillsContent = UI("Skills", go);
        // The skill row is hidden after building and kept as skillInfoTemplate.
        SkillInfo skill = UI("Skill", panel.skillsContent).AddComponent<SkillInfo>();
        skill.icon = skill.gameObject.AddComponent<Image>();
        skill.nameTxt = Label("Name", skill.gameObject, "");
        skill.levelTxt = Label("Level", skill.gameObject, "");
        skill.gameObject.SetActive(false);
        panel.skillInfoTemplate = skill;
        GameObject gear = UI("Gear", go);
        // The five gear slots reuse Items.DetailSlot under tooltip-specific names.
        panel.helmetSlot = Items.DetailSlot("TooltipHead", SlotType.Head, gear);
        panel.leftSlot = Items.DetailSlot("TooltipLeft", SlotType.LeftWeapon, gear);
        panel.rightSlot = Items.DetailSlot("TooltipRight", SlotType.RightWeapon, gear);
        panel.util1Slot = Items.DetailSlot("TooltipUtility1", SlotType.Utility1, gear);
        panel.util2Slot = Items.DetailSlot("TooltipUtility2", SlotType.Utility2, gear);
        go.SetActive(true);
        return panel;
    }

    private static FighterStatSO Stat(StatType _type)
    {
        // The enum value is appended by name: StatType.HEALTH loads RESOURCES_PATH followed by
        // HEALTH.
        return Resources.Load<FighterStatSO>(FighterStatSO.RESOURCES_PATH + _type);
    }

    /// <summary>
    /// "Match/CombatHud": the surrender and speed buttons and the intro.
    /// </summary>
    private static NewCombatHud CreateHud()
    {
        GameObject go = Canvas("CombatHud");
        NewCombatHud hud = go.AddComponent<NewCombatHud>();
        hud.surrenderButton = Button("SurrenderButton", go);
        hud.surrenderButton.gameObject.AddComponent<SurrenderButton>();
        hud.speedButton = Button("SpeedButton", go);
        // The toggle shows the x2 label when on and the x1 label when off; both are children of
        // the speed button.
        hud.speedToggle = hud.speedButton.gameObject.AddComponent<CombatToggle>();
        hud.speedToggle.toggleOn = Label("SpeedFast", hud.speedButton.gameObject, "x2").gameObject;
        hud.speedToggle.toggleOff = Label("SpeedNormal", hud.speedButton.gameObject, "x1").gameObject;

        // The intro starts hidden and carries a CanvasGroup. Its text is a child of the ribbon
        // picture and uses the key _FIGHT.
        GameObject intro = UI("Intro", go);
        intro.SetActive(false);
        intro.AddComponent<CanvasGroup>();
        CombatStartAnimation animation = intro.AddComponent<CombatStartAnimation>();
        animation.shield = Picture("Shield", intro);
        animation.leftSword = Picture("LeftSword", intro);
        animation.rightSword = Picture("RightSword", intro);
        animation.swordGlow = Picture("SwordGlow", intro);
        animation.ribbon = Picture("Ribbon", intro);
        animation.text = LocalizedLabel("IntroText", animation.ribbon.gameObject, "_FIGHT");
        animation.centerGroupTransform = intro.transform;
        animation.crowCombatStart = new AudioClip("CrowdCombatStart", 2f);
        animation.swordSound = new AudioClip("SwordClash", 0.5f);
        animation.battleStart = new AudioClip("BattleStart", 1f);
        hud.startAnimation = animation;
        // Registered under Match/CombatHud.
        Resources.Register("Match/CombatHud", go);
        return hud;
    }

    /// <summary>
    /// "Match/ArCombat": the AR combat scene's state machine, touch controller and operations, with
    /// its UI.
    /// </summary>
    private static ARFsm CreateArCombat()
    {
        // Built inactive and registered under Match/ArCombat. ARFsm and its UI reference each
        // other, and the link is set on both sides.
        GameObject go = new GameObject("ArCombat");
        go.SetActive(false);
        ARFsm fsm = go.AddComponent<ARFsm>();
        fsm.arController = go.AddComponent<ARController>();
        fsm.customSceneOperations = go.AddComponent<ARCombatCustomSceneOperations>();
        GameObject canvas = UI("ArCombatUi", go);
        canvas.AddComponent<Canvas>();
        CombatArUi ui = canvas.AddComponent<CombatArUi>();
        ui.arFsm = fsm;
        ui.backButton = Button("ArBackButton", canvas);
        // Only the back label's CustomLocalization is kept.
        ui.backButtonLocalization = LocalizedLabel("ArBackLabel", ui.backButton.gameObject, "_BACK").GetComponent<CustomLocalization>();
        ui.toCombatButton = Button("ToCombatButton", canvas);
        ui.recordCombatButton = Button("RecordButton", canvas);
        // The two tutorial hints are plain labels with fixed English text.
        ui.arPositionTutorialParent = Label("PositionTutorial", canvas, "Point at the floor").gameObject;
        ui.arScaleTutorialParent = Label("ScaleTutorial", canvas, "Pinch to scale the arena").gameObject;
        fsm.arUi = ui;
        Resources.Register("Match/ArCombat", go);
        return fsm;
    }

    /// <summary>
    /// The AR photo scene: a gladiator model that strikes the poses of Resources/Match/ARPhoto,
    /// with its UI.
    /// </summary>
    private static ARFsm CreateArPhoto()
    {
        // Built inactive like the AR combat scene, but not registered.
        GameObject go = new GameObject("ArPhoto");
        go.SetActive(false);
        ARFsm fsm = go.AddComponent<ARFsm>();
        fsm.arController = go.AddComponent<ARController>();
        ARFighterCustomSceneOperations operations = go.AddComponent<ARFighterCustomSceneOperations>();
        // FromJsonOverwrite fills the operations component's serialized fields from the
        // Match/ARPhoto text. fighterAnimator is assigned afterwards, so that assignment wins over
        // anything the JSON sets.
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Match/ARPhoto").text, operations);
        // The photo gladiator is an empty child holding only an Animator.
        GameObject model = new GameObject("PhotoGladiator");
        model.transform.SetParent(go.transform, false);
        operations.fighterAnimator = model.AddComponent<Animator>();
        fsm.customSceneOperations = operations;

        GameObject canvas = UI("ArPhotoUi", go);
        canvas.AddComponent<Canvas>();
        FighterArUi ui = canvas.AddComponent<FighterArUi>();
        ui.arFsm = fsm;
        ui.backButton = Button("PhotoBackButton", canvas);
        ui.captureButton = Button("CaptureButton", canvas);
        ui.poses = UI("Poses", canvas);
        // Previous and next buttons sit on either side of the index and total labels under Poses.
        ui.prevoiusPose = Button("PreviousPoseButton", ui.poses);
        ui.poseIndexText = Label("PoseIndex", ui.poses, "");
        ui.totalPoses = Label("PoseTotal", ui.poses, "");
        ui.nextPose = Button("NextPoseButton", ui.poses);
        ui.tutorial = UI("PhotoTutorial", canvas);
        ui.tutorialFirstStep = Label("PhotoTutorialScale", ui.tutorial, "Pinch to scale").gameObject;
        ui.tutorialSecondStep = Label("PhotoTutorialRotate", ui.tutorial, "Twist to turn").gameObject;
        ui.tutorialThirdStep = Label("PhotoTutorialMove", ui.tutorial, "Drag to move").gameObject;
        fsm.arUi = ui;
        return fsm;
    }

    private static EndGameWindow CreateEndGameWindow()
    {
        // The end screen gets its own canvas, tagged HudCamera, whose worldCamera is a new
        // HudCamera camera.
        GameObject canvas = Canvas("EndGameCanvas");
        canvas.tag = "HudCamera";
        GameObject hudCamera = new GameObject("HudCamera");
        canvas.GetComponent<Canvas>().worldCamera = hudCamera.AddComponent<Camera>();
        GameObject go = UI("EndGameWindow", canvas);
        EndGameWindow window = go.AddComponent<EndGameWindow>();
        window.titleLabel = Label("EndGameTitle", go, "");
        // The fighter results panel and the round row are templates, handed to the window and to
        // its rounds scroll.
        window.fighterInfoTemplate = CreateFighterInfo(UI("FighterResults", go));
        window.roundsScroll = UI("RoundsList", go).AddComponent<EndGameRoundsResultsScroll>();
        window.roundsScroll.fighterInfoTemplate = CreateRoundRow(window.roundsScroll.gameObject);

        // Each reveal names the match type it serves; this one is for ScoredEvent.
        EndGameScoredEventsAnimation scored = UI("ScoredEventReveal", go).AddComponent<EndGameScoredEventsAnimation>();
        scored.matchType = "ScoredEvent";
        scored.scoresParent = scored.transform;
        scored.scoresBackground = Picture("ScoreBackground", scored.gameObject);
        scored.cupImage = Picture("Cup", scored.gameObject);
        scored.scoresLabel = Label("EventScore", scored.gameObject, "");
        // The score anchor is a child of the window, not of the reveal.
        scored.destinationAnchor = UI("ScoreAnchor", go).transform;
        scored.appearSound = new AudioClip("ScoreAppear", 0.5f);
        scored.appearParticles = Particles("ScoreParticles");

        EndGameClanWarVictoryPointsAnimation war = UI("ClanWarReveal", go).AddComponent<EndGameClanWarVictoryPointsAnimation>();
        war.matchType = "ClanWarMultiplayerEvent";
        war.scoresParent = war.transform;
        war.scoresBackground = Picture("WarBackground", war.gameObject);
        war.capturePointParent = UI("CapturePoints", war.gameObject);
        war.capturePointIcon = Picture("CapturePointIcon", war.capturePointParent);
        war.capturePointScoreLabel = Label("CapturePointScore", war.capturePointParent, "");
        war.clanFameParent = UI("ClanFame", war.gameObject);
        war.clanFameIcon = Picture("ClanFameIcon", war.clanFameParent);
        war.clanFameValueLabel = Label("ClanFameValue", war.clanFameParent, "");
        war.clanXpParent = UI("ClanXp", war.gameObject);
        war.clanXpIcon = Picture("ClanXpIcon", war.clanXpParent);
        war.clanXPValueLabel = Label("ClanXpValue", war.clanXpParent, "");
        // The clan war reveal reuses the scored reveal's anchor, sound and particles, so it has to
        // be built after it.
        war.destinationAnchor = scored.destinationAnchor;
        war.appearSound = scored.appearSound;
        war.appearParticles = scored.appearParticles;
        // The array holds the scored reveal first, then the clan war reveal.
        window.matchTypeAnimations = new EndGameWindowAnimationForMatchType[] { scored, war };

        window.skipButton = Button("SkipButton", go);
        window.continueButton = Button("ContinueButton", go);
        canvas.SetActive(true);
        return window;
    }

    /// <summary>
    /// One fighter's results panel: XP, health and summary parts, the first two fading out.
    /// </summary>
    private static EndGameFighterInfo CreateFighterInfo(GameObject _parent)
    {
        // The panel is built active under _parent; only the level-up label starts hidden.
        GameObject go = UI("FighterResult", _parent);
        EndGameFighterInfo info = go.AddComponent<EndGameFighterInfo>();
        info.fighterName = Label("ResultName", go, "");
        info.negativeColor = Color.red;
        info.boosterColor = Color.yellow;
        info.positiveSound = new AudioClip("ResultPositive", 0.5f);
        info.negativeSound = new AudioClip("ResultNegative", 0.5f);
        info.appearSound = new AudioClip("ResultAppear", 0.3f);
        info.levelUp = new AudioClip("LevelUp", 1f);
        info.positiveParticles = Particles("PositiveParticles");
        info.negativeParticles = Particles("NegativeParticles");

        // The XP and health parts each get a CanvasGroup; the summary part does not.
        info.xpParent = UI("XpPart", go);
        info.xpParent.AddComponent<CanvasGroup>();
        info.xpSlider = Bar("XpBar", info.xpParent);
        info.xpText = Label("XpGain", info.xpParent, "");
        info.levelUpParent = LocalizedLabel("LevelUpReady", info.xpParent, "_LEVEL_UP").gameObject;
        info.levelUpParent.SetActive(false);
        info.xpBoosterArrow = UI("XpBoosterArrow", info.xpParent);

        info.healthParent = UI("HealthPart", go);
        info.healthParent.AddComponent<CanvasGroup>();
        info.healthSlider = Bar("HealthBar", info.healthParent);
        info.healthText = Label("HealthChange", info.healthParent, "");
        info.hpBoosterArrow = UI("HpBoosterArrow", info.healthParent);

        info.summaryParent = UI("SummaryPart", go);
        info.summaryXP = Label("SummaryXp", info.summaryParent, "");
        info.summaryHealth = Label("SummaryHealth", info.summaryParent, "");
        info.trainingRefreshed = LocalizedLabel("TrainingRefreshed", info.summaryParent, "TRAINING_REFRESHED");
        info.summaryXPArrow = UI("SummaryXpArrow", info.summaryParent);
        info.summaryHPArrow = UI("SummaryHpArrow", info.summaryParent);
        return info;
    }

    /// <summary>
    /// One fighter's row in the rounds list.
    /// </summary>
    private static EndGameFighterInfoForRounds CreateRoundRow(GameObject _parent)
    {
        // The round row carries a CanvasGroup and a RawImage portrait, and its negative color is
        // red like the results panel's.
        GameObject go = UI("RoundRow", _parent);
        go.AddComponent<CanvasGroup>();
        EndGameFighterInfoForRounds row = go.AddComponent<EndGameFighterInfoForRounds>();
        row.fighterName = Label("RoundRowName", go, "");
        row.xpLabel = Label("RoundRowXp", go, "");
        row.healthLabel = Label("RoundRowHealth", go, "");
        row.thumbnailRawImage = UI("RoundRowPortrait", go).AddComponent<RawImage>();
        row.negativeColor = Color.red;
        return row;
    }

    private static FENLAREXRankingWindow CreateRankingWindow(GameObject _canvas)
    {
        GameObject go = UI("RankingWindow", _canvas);
        FENLAREXRankingWindow window = go.AddComponent<FENLAREXRankingWindow>();
        // The leaderboard name is fixed. The row template is a button with a text child.
        window.leaderboardName = "SPRING_CUP";
        window.closeButton = Button("RankingCloseButton", go);
        window.rowTemplate = Button("RankingRowTemplate", go);
        Label("RankingRowText", window.rowTemplate.gameObject, "");
        // Player options start hidden, tagged TooltipMenu, and point back at the ranking window
        // with an offset of 1.
        GameObject options = UI("PlayerOptions", go);
        options.SetActive(false);
        options.tag = "TooltipMenu";
        window.playerOptions = options.AddComponent<PlayerOptionsTooltip>();
        window.playerOptions.mainWindow = window;
        window.playerOptions.offset = 1f;
        window.playerOptions.visitCity = Button("VisitCityButton", options);
        window.playerOptions.viewClan = Button("ViewClanButton", options);
        return window;
    }

    private static MultiplayerEventsWindow CreateEventsWindow(GameObject _canvas)
    {
        GameObject go = UI("EventsWindow", _canvas);
        MultiplayerEventsWindow window = go.AddComponent<MultiplayerEventsWindow>();
        window.closeButton = Button("EventsCloseButton", go);
        window.infoLabel = Label("EventInfo", go, "");
        // Two cards: a scored event card and a clan war card, which gets an extra go-to button
        // with its label.
        window.scoredEventCard = CreateEventCard<MultiplayerEventInfo>("ScoredEvent", go);
        window.clanWarCard = CreateEventCard<MultiplayerEventClanWarInfo>("ClanWar", go);
        window.clanWarCard.goToClanWarSceneButton = Button("ClanWarGoToButton", window.clanWarCard.gameObject);
        window.clanWarCard.goToClanWarsButtonText = Label("ClanWarGoToText", window.clanWarCard.goToClanWarSceneButton.gameObject, "");
        return window;
    }

    /// <summary>
    /// An event card whose parts are named after it: NAMETitle, NAMEInfoButton, ...
    /// </summary>
    private static T CreateEventCard<T>(string _name, GameObject _parent) where T : MultiplayerEventInfo
    {
        // With _name ClanWar the parts are ClanWarCard, ClanWarTitle, ClanWarTimeLeft holding
        // ClanWarTimeLeftText, ClanWarInfoButton, ClanWarEnterButton, ClanWarConfigureButton and
        // ClanWarError. The constraint lets every card type use these MultiplayerEventInfo fields.
        GameObject go = UI(_name + "Card", _parent);
        T card = go.AddComponent<T>();
        card.titleLabel = Label(_name + "Title", go, "");
        card.timeLeft = UI(_name + "TimeLeft", go);
        card.timeLeftLabel = Label(_name + "TimeLeftText", card.timeLeft, "");
        card.infoButton = Button(_name + "InfoButton", go);
        card.enterCombatButton = Button(_name + "EnterButton", go);
        card.configureButton = Button(_name + "ConfigureButton", go);
        card.errorGameObject = UI(_name + "Error", go);
        return card;
    }

    /// <summary>
    /// A button whose tap calls _action, as a scene's button event would.
    /// </summary>
    private static GameObject ButtonAction(string _name, GameObject _parent, System.Action _action)
    {
        GameObject go = UI(_name, _parent);
        // The Image is the graphic that receives the tap, and _action is added as a listener.
        go.AddComponent<Image>();
        go.AddComponent<Button>().onClick.AddListener(_action);
        return go;
    }

    /// <summary>
    /// The mission panel that a held match button opens: the button picks the panel and the keys
    /// of its mode.
    /// </summary>
    private static void Mission(GameObject _button, MatchMode _mode, GeneralDescriptionTooltip _random, GeneralDescriptionTooltip _rounds)
    {
        // TooltipButton gets a null tooltip; both panels are set on the fields below instead.
        // Initialize runs last so it sees both panels and all four keys.
        MissionTitleAndDescriptionTooltupButton mission = TooltipButton<MissionTitleAndDescriptionTooltupButton>(_button, null);
        mission.randomTooltip = _random;
        mission.randomTitle = "MISSION_RANDOM";
        mission.randomDesc = "MISSION_RANDOM_DESC";
        mission.roundTooltip = _rounds;
        mission.roundsTitle = "MISSION_ROUNDS";
        mission.roundsDesc = "MISSION_ROUNDS_DESC";
        mission.Initialize(_mode);
    }

    private static ParticleSystem Particles(string _name)
    {
        // Inactive and unparented; the caller keeps only the ParticleSystem, and the end screen
        // reveals share it.
        GameObject go = new GameObject(_name);
        go.SetActive(false);
        return go.AddComponent<ParticleSystem>();
    }
}
