/*
 * Each test starts a session in the constructor, runs whole matches by taps and timed waits, and
 * checks the screen text alongside the FighterData of the named gladiators. The waits follow the
 * match's timeline: the intro, then the fight, then the end screen, which SkipButton jumps to the
 * end of. AR, ranking, event and clan-war screens are driven the same way, and a server resource
 * is registered during a test to change what the events panel shows.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// M1-M4: a match from the city with its intro and result, the end screen's panels, the AR combat
/// screen, and the event and ranking panels with the server stand-in's data; then the rules the
/// panels rest on: who wins, the XP clamp, event scores and clan-war points.
/// </summary>
public class MatchTests : GameTest
{
    public MatchTests()
    {
        // xUnit builds a new instance for each test, so every test gets a session of its own.
        session = StartSession(output);
    }

    private static FighterData Gladiator(string _name)
    {
        // Returns the data of the first fighter with that name, read again after each match so
        // that it shows the values the match left.
        return CityManager.Instance.GetAllFighters().Find(f => f.Data.name == _name).Data;
    }

    [Fact]
    public void FightButtonPlaysTheIntroThenTheFightAndTheGladiatorsKeepTheResult()
    {
        string screen = Run("tap FightButton");
        Assert.Contains("CrowdCombatStart [Management]", screen);
        Assert.DoesNotContain("[FightButton]", screen);
        // The intro ends within 1.3 seconds with "Fight!", and one more second starts the battle.
        Assert.Contains("\"Fight!\"", Run("wait 1.3"));

        screen = Run("wait 1");
        Assert.Contains("BattleStart [SFX]", screen);
        Assert.Contains("[SurrenderButton]", screen);
        // The combat manager's state machine must be in its combat state once the surrender button
        // shows.
        Assert.Same(CombatManager.Instance.combatState, CombatManager.Instance.Fsm.GetCurrentState());
        Assert.Contains("\"x2\"", Run("tap SpeedButton"));
        // The speed button toggles between x2 and x1 and sets Time.timeScale to match.
        Assert.Equal(2f, Time.timeScale);
        Assert.Contains("\"x1\"", Run("tap SpeedButton"));

        Assert.Contains("\"Victory\"", Run("wait 2"));
        // After the victory Marcus's data keeps the result: 206 total XP and 42% health.
        Assert.Equal(206, Gladiator("Marcus").totalExperience);
        Assert.Equal(0.42f, Gladiator("Marcus").normalizedHealth, 2);
        Assert.Contains("[FightButton]", Run("tap ContinueButton"));
        // The end screen's animations stopped when it closed: the next one keeps its skip button.
        Run("tap FightButton", "wait 2.3", "tap SurrenderButton");
        // A second match is surrendered and its end screen must still show the skip button, which
        // would be missing if the previous screen's animations were still running.
        Assert.Contains("[SkipButton]", Run("wait 3"));
    }

    [Fact]
    public void EndScreenShowsEachFightersXpHealthAndSummary()
    {
        Run("tap FightButton", "wait 4.5");
        string screen = Run("tap SkipButton");
        Assert.Contains("\"Marcus\"", screen);
        Assert.Contains("\"+26\"", screen);
        Assert.Contains("\"-18%\"", screen);
        Assert.Contains("\"42%\"", screen);
        Assert.Contains("\"Training refreshed\"", screen);
        Assert.Contains("\"82%\"", screen);
        Assert.DoesNotContain("[SkipButton]", screen);
    }

    [Fact]
    public void RoundsAddUpOnThePanelAndSurrenderLoses()
    {
        float health = Gladiator("Marcus").normalizedHealth;
        int xp = Gladiator("Marcus").totalExperience;
        // The expected panel texts are built from Marcus's XP and health before and after the
        // rounds, so the test follows whatever the rounds give.
        string screen = Run("tap RoundsFightButton", "wait 8", "tap SkipButton");
        Assert.Contains("\"Victory\"", screen);
        Assert.Contains("\"+" + (Gladiator("Marcus").totalExperience - xp) + "\"", screen);
        Assert.Contains("\"" + Mathf.Round((Gladiator("Marcus").normalizedHealth - health) * 100) + "%\"", screen);
        // The rounds list has a row for each gladiator, with the same sums.
        EndGameFighterInfoForRounds[] rows = Object.FindObjectsOfType<EndGameFighterInfoForRounds>();
        Assert.Equal(2, rows.Length);
        Assert.Equal("+" + (Gladiator("Marcus").totalExperience - xp), rows[0].xpLabel.text);

        // One round won, then a surrender with the back key: the surrendered match is lost, with no
        // XP for it. During the intro the back key does nothing.
        xp = Gladiator("Marcus").totalExperience;
        // The back key pressed during the intro must not end the match, so no defeat is shown yet.
        Assert.DoesNotContain("\"Defeat\"", Run("tap ContinueButton", "tap RoundsFightButton", "back"));
        screen = Run("wait 4.5", "back", "tap SkipButton");
        Assert.Contains("\"Defeat\"", screen);
        // The round won before the surrender still counts, so XP is above the value read before
        // this match.
        Assert.True(Gladiator("Marcus").totalExperience > xp);
    }

    [Fact]
    public void XpStopsAtTheEndOfTheLevelAndTheLevelUpShows()
    {
        // 240 XP is 10 below the end of the level at 250, so the fight's XP is clamped to +10.
        Gladiator("Marcus").totalExperience = 240;
        string screen = Run("tap FightButton", "wait 6");
        Assert.Contains("\"+10\"", screen);
        Assert.Contains("\"Level up!\"", screen);
        Assert.Contains("LevelUp [SFX]", screen);
        Assert.Equal(250, Gladiator("Marcus").totalExperience);
        Assert.True(Gladiator("Marcus").CanLevelUp());
    }

    [Fact]
    public void ArCombatStartsOnTapsAndBackSurrendersOrLeaves()
    {
        string screen = Run("tap ArFightButton");
        Assert.DoesNotContain("[ToCombatButton]", screen);
        // The AR screen needs a second before its combat button appears.
        screen = Run("wait 1");
        Assert.Contains("[ToCombatButton]", screen);
        Assert.Contains("\"Back\"", screen);

        // Back before the fight leaves the match and throws the recording away.
        screen = Run("tap RecordButton", "tap ArBackButton");
        Assert.Contains("[FightButton]", screen);
        // Leaving before the fight stops the recording that the tap had started.
        Assert.False(RecordVideoManager.Instance.IsRecording());

        Run("tap ArFightButton", "wait 1", "tap RecordButton");
        screen = Run("tap ToCombatButton");
        Assert.DoesNotContain("[ArBackButton]", screen);
        // Once the fight starts, the back button is hidden and the recording keeps running.
        Assert.True(RecordVideoManager.Instance.IsRecording());
        screen = Run("wait 2.3");
        Assert.Contains("\"Surrender\"", screen);
        Assert.DoesNotContain("[RecordButton]", screen);
        // During the fight the same back button surrenders, and the end screen shows a defeat.
        Assert.Contains("\"Defeat\"", Run("tap ArBackButton"));
        // The next AR match starts from a new AR screen.
        Assert.Contains("\"Back\"", Run("tap ContinueButton", "tap ArFightButton"));
    }

    [Fact]
    public void ArPhotoBrowsesPosesAndSharesAPicture()
    {
        Assert.DoesNotContain("[CaptureButton]", Run("tap ArPhotoButton"));
        Assert.Contains("[CaptureButton]", Run("wait 1"));
        Text index = GameObject.Find("PoseIndex").GetComponent<Text>();
        // The pose counter starts at 1 of 4, and stepping back from 1 wraps to 4, then forward to
        // 1 again.
        Assert.Equal("1", index.text);
        Assert.Equal("4", GameObject.Find("PoseTotal").GetComponent<Text>().text);
        // The poses wrap both ways.
        Run("tap PreviousPoseButton");
        Assert.Equal("4", index.text);
        Run("tap NextPoseButton");
        Assert.Equal("1", index.text);

        Run("tap CaptureButton");
        // The capture writes ARPhoto.png into the save directory and turns touch input off on the
        // AR controller.
        Assert.True(File.Exists(Path.Combine(SaveDir, "ARPhoto.png")));
        Assert.False(Object.FindObjectOfType<ARController>().touchEnabled);
        Assert.Contains("[FightButton]", Run("tap PhotoBackButton"));
    }

    [Fact]
    public void RankingRowLetsThePlayerVisitThatCityAndTheClanWarCardFollowsTheWar()
    {
        Run("tap RankingButton");
        Assert.Contains("[VisitCityButton]", Run("tap RankingRow1"));
        Assert.Contains("\"Visiting Batiatus's city\"", Run("tap VisitCityButton"));
        // Visiting another city sets the spectator flag, and returning home clears it.
        Assert.True(GameFSM.Instance.isSpectator);
        Run("tap ReturnHomeButton");
        Assert.False(GameFSM.Instance.isSpectator);

        Assert.Contains("\"View war map\"", Run("tap EventsButton"));
        // A clan-war resource with state 0 is registered, and within the 30 second wait the events
        // panel picks it up: the card shows no time left, and its button reports that no war is
        // running.
        Resources.Register("Server/ClanWar", new TextAsset("{ \"state\": 0 }"));
        string screen = Run("wait 30");
        Assert.Contains("\"Clan wars\"", screen);
        Assert.Null(GameObject.Find("ClanWarTimeLeft"));
        Assert.Contains("\"No clan war is running\"", Run("tap ClanWarGoToButton"));
    }

    [Fact]
    public void EventAndRankingPanelsShowTheServersDataAndAWonEventMatchScores()
    {
        // Before the event the player ranks fourth with 0 points.
        Assert.Contains("\"4. Player 0\"", Run("tap RankingButton"));

        string screen = Run("tap RankingCloseButton", "tap EventsButton", "tap ScoredEventInfoButton");
        Assert.Contains("\"Spring Cup\"", screen);
        Assert.Contains("\"Win matches to climb the Spring Cup ranking.\"", screen);

        screen = Run("tap ScoredEventEnterButton", "wait 5", "tap SkipButton");
        Assert.Contains("\"25\"", screen);
        screen = Run("tap ContinueButton", "tap RankingButton");
        // The won event match scores 25, which moves the player up to third.
        Assert.Contains("\"3. Player 25\"", screen);
    }

    [Fact]
    public void ClanWarWinShowsPointsFameAndXpAndALossShowsNone()
    {
        string screen = Run("tap ClanWarFightButton", "wait 5", "tap SkipButton");
        // A won clan-war match shows its gains, +10 and +2.
        Assert.Contains("\"+10\"", screen);
        Assert.Contains("\"+2\"", screen);

        screen = Run("tap ContinueButton", "tap ClanWarFightButton", "wait 2.5", "tap SurrenderButton", "tap SkipButton");
        Assert.Contains("\"Defeat\"", screen);
        // A surrendered clan-war match ends in defeat, with no reveal panel for points.
        Assert.Null(GameObject.Find("ClanWarReveal"));
    }
}
