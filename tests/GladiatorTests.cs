/*
 * Drives the city's gladiators through the host session and checks the printed screen, game data
 * and scene objects. The base constructor gives each test a fresh engine and save folder, and this
 * class's constructor then starts a session past the intro. Tests mostly tap named objects through
 * the HEAL and TRAIN path prefixes, then read state back through Fighter and the task manager.
 * Some steps call game methods directly, for flows the screen cannot reach or to force a state
 * such as a finished task. Restarts on the same save check that trainings and hires persist.
 */
using System.IO;
using Reborn.TaskManaging;
using UnityEngine;
using Xunit;

/// <summary>
/// The gladiators in the city through their windows: healing (G1), training and levelling up
/// (G2), training loss (G3), the residence roster and hire cards (G4), an item taken off the
/// model (G6), with the buildings' capacity limits and error messages, and no error logged around
/// the residence.
/// </summary>
public class GladiatorTests : GameTest
{
    /// <summary>
    /// Path prefixes of the infirmary and training rows; a test appends "&lt;gladiator&gt;/&lt;row
    /// state&gt;/&lt;button&gt;", and the row state (NeedHealing, Healing, CanTrain, Training) is
    /// part of the object's name.
    /// </summary>
    private const string HEAL = "Gladiators/InfirmaryWindow/Heal ";
    private const string TRAIN = "Gladiators/TrainingWindow/Train ";

    public GladiatorTests()
    {
        Begin();
    }

    /// <summary>
    /// List.Find returns null when no fighter has that name, so a misspelt name shows up as a
    /// NullReferenceException at the member access rather than as an assertion.
    /// </summary>
    private static CityFighter Fighter(string _name)
    {
        return CityManager.Instance.fighterEntities.Find(f => f.name == _name);
    }

    [Fact]
    public void HealTakesGoldAndTimeOrHardCoinsToFinishNow()
    {
        session.Run("tap Infirmary");
        // The heal duration shown here matches the task line checked after the tap.
        Assert.Contains("\"1m 40s\"", Screen());

        session.Run("tap " + HEAL + "Marcus/NeedHealing/Heal");
        string screen = Screen();
        Assert.Contains("GOLD 440/650", screen);
        Assert.Contains("Task: HEALING Marcus, 1m 40s left", screen);

        // FinishNow ends the heal at once and charges hard coins: Marcus reads 100% health and the
        // hard-coin line reads 18.
        session.Run("tap " + HEAL + "Marcus/Healing/FinishNow");
        screen = Screen();
        Assert.Contains("Gladiator Marcus: level 2, rank 1, health 100%", screen);
        Assert.Contains("HARD_COIN 18", screen);

        // A heal asked for with no progress bar starts all the same.
        Fighter("Livia").Data.normalizedHealth = 0.5f;
        ((Infirmary)CityManager.Instance.GetEntity("Infirmary")).DoAction(Fighter("Livia"), "INFIRMARY_BUILDING");
        // The one-second wait lets the heal requested straight through DoAction start and print
        // its task line.
        session.Run("wait 1");
        Assert.Contains("Task: HEALING Livia", Screen());
    }

    [Fact]
    public void InfirmaryTellsBusyGladiatorsAndItsCapacity()
    {
        // Livia is hurt and then sent to train, so her infirmary row should read busy rather than
        // offer a heal.
        Fighter("Livia").Data.normalizedHealth = 0.5f;
        session.Run("tap SpearTraining");
        session.Run("tap " + TRAIN + "Livia/CanTrain/Train");
        session.Run("back");
        session.Run("tap Infirmary");
        Assert.Contains("\"The gladiator is busy\"", Screen());

        session.Run("tap " + HEAL + "Marcus/NeedHealing/Heal");
        // At 61 s Marcus's 1m 40s heal is still running, so the one-slot infirmary reports its
        // capacity and Livia's heal button is absent.
        session.Run("wait 61");
        Assert.Contains("\"Upgrade the infirmary to heal more gladiators\"", Screen());
        Assert.Null(GameObject.Find(HEAL + "Livia/NeedHealing/Heal"));
    }

    [Fact]
    public void TheUpgradedInfirmaryHealsTwoGladiatorsTogether()
    {
        Fighter("Livia").Data.normalizedHealth = 0.5f;
        // Gold is set to 650 so the infirmary upgrade and both heals can be paid.
        GameFSM.gameData.resources[0].quantity = 650;
        ((Building)CityManager.Instance.GetEntity("Headquarters")).UpgradeBuilding(1, true);
        // Holding a building opens its upgrade panel, which names the healing capacity that the
        // upgrade raises.
        session.Run("hold Infirmary");
        Assert.Contains("\"Gladiators healing at once\"", Screen());
        session.Run("tap UpgradeButton");
        session.Run("wait 41");

        session.Run("tap Infirmary");
        session.Run("tap " + HEAL + "Marcus/NeedHealing/Heal");
        session.Run("tap " + HEAL + "Livia/NeedHealing/Heal");
        string screen = Screen();
        Assert.Contains("Task: HEALING Marcus", screen);
        Assert.Contains("Task: HEALING Livia", screen);
    }

    [Fact]
    public void TrainingRaisesTrainingAndPowerAndTheLevelUpRaisesTheLevel()
    {
        session.Run("tap SpearTraining");
        // Marcus is not a spear fighter at this point, so his row carries the refusal while
        // Livia's offers the Train button.
        Assert.Contains("\"This gladiator can't train here\"", Screen());
        session.Run("tap " + TRAIN + "Livia/CanTrain/Train");
        Assert.Contains("Task: TRAINING Livia, 1m 0s left", Screen());
        // The training lasts 1m 0s, so waiting 61 s ends it and Livia's training count becomes 1.
        session.Run("wait 61");
        Assert.Contains("Gladiator Livia: level 1, rank 1, health 100%, training 1, power 59, idle", Screen());

        // The promotion has no way in from the screen yet: it is asked for as the fighter window would.
        CityHud.Instance.OpenPromoteFighter(Fighter("Livia"), false, (TrainingBuilding)CityManager.Instance.GetEntity("SpearTraining"), "Fighter Window");
        // The one-second wait lets the requested promotion start as a LEVELING_UP task.
        session.Run("wait 1");
        Assert.Contains("Task: LEVELING_UP Livia", Screen());
        // Level-ups take the training slots too: the ground's one slot is taken.
        Fighter("Marcus").Data.type = FighterTypes.SPEAR;
        // Marcus is made a spear fighter with enough experience and gold, so the only thing that
        // can refuse his promotion is the ground's single slot, held by Livia's level-up.
        Fighter("Marcus").Data.totalExperience = 250;
        GameFSM.gameData.resources[0].quantity = 650;
        CityHud.Instance.OpenPromoteFighter(Fighter("Marcus"), false, (TrainingBuilding)CityManager.Instance.GetEntity("SpearTraining"), "Fighter Window");
        session.Run("wait 1");
        Assert.DoesNotContain("LEVELING_UP Marcus", Screen());
        // Gold stays at 650, so the refused promotion charged nothing.
        Assert.Equal(650, Resource(ResourceTypes.GOLD));
        // Thirty more seconds end Livia's level-up: level 2 and power 66, up from 59.
        session.Run("wait 30");
        Assert.Contains("Gladiator Livia: level 2, rank 1, health 100%, training 1, power 66, idle", Screen());
    }

    [Fact]
    public void TrainingGroundTellsWhenItIsFullAndFinishesNowForHardCoins()
    {
        // With Marcus a spear fighter, Livia's training fills the single slot and Marcus's row
        // then shows the full-ground message.
        Fighter("Marcus").Data.type = FighterTypes.SPEAR;
        session.Run("tap SpearTraining");
        session.Run("tap " + TRAIN + "Livia/CanTrain/Train");
        Assert.Contains("\"Wait until a training ends\"", Screen());

        // FinishNow ends Livia's training for hard coins, leaving 19.
        session.Run("tap " + TRAIN + "Livia/Training/FinishNow");
        string screen = Screen();
        Assert.Contains("Gladiator Livia: level 1, rank 1, health 100%, training 1", screen);
        Assert.Contains("HARD_COIN 19", screen);
    }

    [Fact]
    public void ATrainingGroundShowsOneGladiatorAtATimeAndGivesItsModelBack()
    {
        TrainingBuilding training = (TrainingBuilding)CityManager.Instance.GetEntity("SpearTraining");
        // The count of gladiator models before any training; the test later checks that trainings
        // give back every model they took.
        int models = Object.FindObjectsOfType<FighterCityController>().Length;
        // The upgrade gives the ground a second training slot, so both gladiators can train
        // together.
        training.UpgradeBuilding(1, true);
        // Disabled and enabled again, it still hears its tasks end.
        training.gameObject.SetActive(false);
        // Toggling the ground off and on checks that it still reacts to its tasks ending.
        training.gameObject.SetActive(true);
        Fighter("Marcus").Data.type = FighterTypes.SPEAR;
        session.Run("tap SpearTraining");
        session.Run("tap " + TRAIN + "Livia/CanTrain/Train");
        session.Run("tap " + TRAIN + "Marcus/CanTrain/Train");
        session.Run("wait 1");
        // With two trainings running, only one model sits under the ground's anchor and one
        // gladiator is counted alive.
        Assert.Equal(1, training.fighterAnchor.childCount);
        Assert.Equal(1, CityManager.Instance.gladiatorsAlive);
        // After 200 s both trainings have ended: no gladiator is alive and the number of models is
        // back to the starting count.
        session.Run("wait 200");
        Assert.Equal(0, CityManager.Instance.gladiatorsAlive);
        Assert.Equal(models, Object.FindObjectsOfType<FighterCityController>().Length);

        // A training that ended while the game was closed gives back the model it asked for.
        GameFSM.gameData.resources[0].quantity = 650;
        // Gold is topped up beforehand so this third training can be paid.
        session.Run("tap " + TRAIN + "Livia/CanTrain/Train");
        // Forcing the progress to 1 makes the task end while the game is closed; after the restart
        // its model must still be released.
        TaskManager<TaskTypes>.Instance.GetActiveTasks(Fighter("Livia"))[0].SetProgress(1f);
        session.Run("quit");
        Restart(output).Run("wait 1");
        Assert.Equal(0, CityManager.Instance.gladiatorsAlive);
    }

    [Fact]
    public void AGladiatorHiddenWhileTrainingTrainsAgainWhenShown()
    {
        session.Run("tap SpearTraining");
        session.Run("tap " + TRAIN + "Livia/CanTrain/Train");
        session.Run("wait 1");
        // Lengthening the task to 400 s keeps the training running through the later 300 s wait.
        TaskManager<TaskTypes>.Instance.GetActiveTasks(Fighter("Livia"))[0].ChangeLength(400f);
        GameObject model = ((TrainingBuilding)CityManager.Instance.GetEntity("SpearTraining")).fighterAnchor.GetChild(0).gameObject;
        model.SetActive(false);
        // The model is hidden and shown again, then told to train, as when it comes back into
        // view.
        model.SetActive(true);
        model.GetComponent<FighterCityController>().StartTraining();
        // Screen clears the output, so the line checked after the wait can only come from the
        // model training again.
        Screen();
        session.Run("wait 300");
        Assert.Contains("GladiatorAttack [BACKGROUND]", Screen());
    }

    [Fact]
    public void TrainingIsLostAtItsDeadline()
    {
        // The training loss is scheduled 5 s ahead, so the 30 s wait passes its deadline; Marcus
        // then reads 60% health, training 1 and power 61.
        FighterManager.Instance.SetTrainingLost(Fighter("Marcus").Data, 5f);
        session.Run("wait 30");
        Assert.Contains("Gladiator Marcus: level 2, rank 1, health 60%, training 1, power 61, idle", Screen());
    }

    [Fact]
    public void ResidenceListsTheRosterAndTheGladiatorsForHire()
    {
        session.Run("tap GladiatorResidence");
        string screen = Screen();
        // Each roster row prints its name, then a rank and level line, then a number, in that
        // order and indented.
        Assert.Contains("[Livia]\n  \"Livia\"\n  \"Rank 1 Lv. 1\"\n  \"56\"", screen);
        Assert.Contains("\"Unlocked at level 2\"", screen);
        Assert.Contains("[Hire Tertia]\n", screen);
        Assert.Contains("\"Tertia\"\n  \"1\"\n  \"70\"\n  \"1600\"", screen);

        // The residence is full, so the cards are greyed.
        FighterHireInfo card = GameObject.Find("Gladiators/ResidenceWindow/Hire/Hire Tertia").GetComponent<FighterHireInfo>();
        // A card is greyed when its images use the card's disabled material, which happens because
        // the residence is full; tapping it still opens the price.
        Assert.Same(card.disabledMaterial, card.imagesToDisable[0].material);
        session.Run("tap Hire Tertia");
        Assert.Contains("\"1600 Gold\"", Screen());
    }

    [Fact]
    public void ARosterRowOfAGladiatorOnAnotherTaskReadsRestingAndOpensHim()
    {
        // A task of type NONE is not healing, training or levelling up, so the roster row for
        // Marcus reads Resting.
        TaskManager<TaskTypes>.Instance.CreateTask(Fighter("Marcus"), 60, TaskTypes.NONE, false, null, false, null);
        Assert.Contains("Experience [53%]\n  \"Resting\"", Run("tap GladiatorResidence"));
        Assert.Contains("\"Power 64\"", Run("tap Marcus"));
    }

    [Fact]
    public void ACardHiresAGladiatorForHisGoldAndAFullResidenceRefusesTheNext()
    {
        ((Building)CityManager.Instance.GetEntity("GladiatorResidence")).UpgradeBuilding(1, true);
        // The residence is upgraded first so it has room for one more gladiator.
        session.Run("tap GladiatorResidence");
        session.Run("tap Hire Brutus");
        session.Run("tap HireButton");
        Assert.Contains("\"Hire Brutus for this price?\"", Screen());
        // Confirming the hire moves Brutus from the cards to the roster and takes his gold,
        // leaving 300.
        session.Run("tap BuySellButton");
        string screen = Screen();
        Assert.Contains("[Brutus]\n", screen);
        Assert.DoesNotContain("[Hire Brutus]", screen);
        Assert.Contains("GOLD 300/650", screen);

        session.Run("quit");
        // A second session opens on the same save and writer; the four-second wait takes it past
        // the intro, longer than the three seconds Begin uses.
        Session restarted = StartSession(output);
        restarted.Run("wait 4");
        restarted.Run("tap GladiatorResidence");
        screen = Screen();
        Assert.Contains("Gladiator Brutus: level 1", screen);
        Assert.DoesNotContain("[Hire Brutus]", screen);
        restarted.Run("tap Hire Gaius");
        restarted.Run("tap HireButton");
        Assert.Contains("\"Upgrade the residence to hire more gladiators\"", Screen());
        // Gaius is refused, so the roster stays at three gladiators: Marcus, Livia and Brutus.
        Assert.Equal(3, CityManager.Instance.fighterEntities.Count);
    }

    [Fact]
    public void TheResidenceLeftForACardOrARowAndClosedLogsNoError()
    {
        // Logged captures the console output while the residence is opened, left for a card or a
        // row, and closed, three times over.
        string log = Logged(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                session.Run("tap GladiatorResidence");
                session.Run("tap Hire Brutus");
                session.Run("back");
                session.Run("tap Marcus");
                session.Run("back");
                session.Run("tap Close");
            }
        });
        Assert.DoesNotContain("[error]", log);
    }

    [Fact]
    public void ASwordTakenOffLeavesItsSlotEmptyAndTheItemsStillToggle()
    {
        // Tapping EquipItem twice puts the sword on and then takes it off again.
        Run("tap GladiatorResidence", "tap Marcus", "tap RightWeaponSlot", "tap EquipItem", "tap EquipItem");
        FighterEquipment equipment = Fighter("Marcus").GetComponent<FighterEquipment>();
        // ReferenceEquals tests for a true null reference rather than Unity's overloaded ==, so an
        // item object left in the slot would fail the check.
        Assert.True(ReferenceEquals(null, equipment.GetItem(SlotType.RightWeapon)));
        // Removing the head item and toggling the items has no assertion: the test passes as long
        // as these calls do not throw.
        equipment.RemoveItem(SlotType.Head);
        equipment.ToggleEquipableItems(false);
    }

    [Fact]
    public void QuittingWithAGladiatorOverTheResidenceLogsNoError()
    {
        session.Run("tap GladiatorResidence");
        session.Run("tap Marcus");
        // Quitting while Marcus's window is open over the residence must not log an error.
        Assert.DoesNotContain("[error]", Logged(() => session.Run("quit")));
    }
}
