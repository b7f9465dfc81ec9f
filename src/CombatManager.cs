using System;
using System.Collections.Generic;
using Reborn;
using UnityEngine;

/// <summary>
/// A match of the city's gladiators against an opponent that the server finds: the intro, then a
/// round every roundSeconds (one round, or roundsInRoundsModes in the rounds modes, ending early
/// when a side has no health left), then the end screen. The gladiators keep the XP and health
/// the match leaves them.
/// </summary>
public class CombatManager : MonoBehaviour
{
    public static CombatManager Instance;

    /// <summary>
    /// The fight has begun, after the intro.
    /// </summary>
    public static event Action<CombatManager> OnCombatStarted;

    public GameObject CombatCamera;
    /// <summary>
    /// The HUD and the AR combat scene are made anew for each match, as the combat scene is loaded
    /// anew.
    /// </summary>
    public NewCombatHud hudPrefab;
    public ARFsm arCombatPrefab;
    public EndGameWindow endGameWindow;
    /// <summary>
    /// The city's UI, hidden while a match is played.
    /// </summary>
    public GameObject cityUi;
    public CombatFighter fighterPrefab;
    public Transform playerSide;
    public Transform enemySide;
    public float fighterSpacing = 2f;
    public float roundSeconds = 2f;
    public int roundsInRoundsModes = 3;

    public FSM Fsm { get; private set; }
    public FSM.FSMState introState = new FSM.FSMState("Intro");
    public FSM.FSMState combatState = new FSM.FSMState("Combat");
    public FSM.FSMState endState = new FSM.FSMState("End");

    /// <summary>
    /// The match being played; null outside a match.
    /// </summary>
    public MatchSnapshot MatchSnapshot { get; private set; }

    private NewCombatHud hud;
    private ARFsm arCombat;
    private MultiplayerEvent baseMatch;
    private MatchResult result;
    private readonly List<CombatFighter> playerFighters = new List<CombatFighter>();
    private readonly List<CombatFighter> enemyFighters = new List<CombatFighter>();
    private float roundTime;

    void Awake()
    {
        Instance = this;
        Fsm = new FSM();
    }

    /// <summary>
    /// Starts a match of the city's idle gladiators that have health left (the ones healing or
    /// training stay in their building). _baseMatch is the event the match is played for, or null.
    /// In AR the player first places the arena and starts the fight from the AR screen; otherwise
    /// the intro plays at once.
    /// </summary>
    public void StartMatch(MatchMode _mode, MultiplayerEvent _baseMatch, bool _inAr)
    {
        baseMatch = _baseMatch;
        MatchSnapshot = new MatchSnapshot();
        MatchSnapshot.matchMode = _mode;
        if (_baseMatch != null)
        {
            MatchSnapshot.baseMatch = JsonUtility.ToJson(_baseMatch);
            MatchSnapshot.baseMatchType = _baseMatch.GetType().Name;
        }
        UserInfo user = GameFSM.userSaveGame.GetUserInfo();
        MatchSnapshot.playerInfo = new MatchPlayerInfo();
        MatchSnapshot.playerInfo.id = user.GetUserId();
        MatchSnapshot.playerInfo.name = user.Username;
        foreach (CityFighter fighter in CityManager.Instance.GetAllFighters())
        {
            if (fighter.IsIdle() && !fighter.Data.IsDead())
            {
                MatchSnapshot.playerInfo.fighters.Add(fighter.Data.CreateCopy());
            }
        }
        MatchSnapshot.enemyInfo = JsonUtility.FromJson<MatchPlayerInfo>(GameServer.Request("Opponent"));
        result = new MatchResult(MatchSnapshot);
        Spawn(MatchSnapshot.playerInfo, playerSide, playerFighters);
        Spawn(MatchSnapshot.enemyInfo, enemySide, enemyFighters);

        GameFSM.Instance.fsm.ChangeState(GameFSM.Instance.combatState);
        Fsm.ChangeState(introState);
        cityUi.SetActive(false);
        hud = Instantiate(hudPrefab);
        hud.gameObject.SetActive(true);
        if (_inAr)
        {
            arCombat = Instantiate(arCombatPrefab);
            arCombat.gameObject.SetActive(true);
        }
        else
        {
            hud.StartCombat(true);
        }
    }

    /// <summary>
    /// The fighters fight with copies of the snapshot's data, which the rounds change.
    /// </summary>
    private void Spawn(MatchPlayerInfo _player, Transform _side, List<CombatFighter> _fighters)
    {
        for (int i = 0; i < _player.fighters.Count; i++)
        {
            CombatFighter fighter = Instantiate(fighterPrefab, _side);
            fighter.transform.localPosition = Vector3.right * (i * fighterSpacing);
            fighter.Initialize(_player.fighters[i].CreateCopy(), _player.fighterStatBonus);
            fighter.gameObject.SetActive(true);
            _fighters.Add(fighter);
        }
    }

    /// <summary>
    /// The intro is over: the fight begins.
    /// </summary>
    public void BeginCombat()
    {
        Fsm.ChangeState(combatState);
        roundTime = 0f;
        if (OnCombatStarted != null)
        {
            OnCombatStarted(this);
        }
    }

    void Update()
    {
        if (Fsm.GetCurrentState() != combatState)
        {
            return;
        }
        roundTime += Time.deltaTime;
        if (roundTime >= roundSeconds)
        {
            roundTime = 0f;
            PlayRound();
        }
    }

    private void PlayRound()
    {
        FightSimulator.Fighter[] player = ToSimulator(playerFighters);
        FightSimulator.Fighter[] enemy = ToSimulator(enemyFighters);
        bool won = FightSimulator.PlayRound(player, enemy);
        AddRound(won, player, enemy);
        if (result.roundResults.Count >= GetRounds() || !HasHealth(playerFighters) || !HasHealth(enemyFighters))
        {
            EndMatch(false);
        }
    }

    private int GetRounds()
    {
        MatchMode mode = MatchSnapshot.matchMode;
        return mode == MatchMode.ROUNDS || mode == MatchMode.ROUNDS_HORDE || mode == MatchMode.ROUNDS_SURVIVAL ? roundsInRoundsModes : 1;
    }

    private static FightSimulator.Fighter[] ToSimulator(List<CombatFighter> _fighters)
    {
        FightSimulator.Fighter[] fighters = new FightSimulator.Fighter[_fighters.Count];
        for (int i = 0; i < _fighters.Count; i++)
        {
            fighters[i] = new FightSimulator.Fighter();
            fighters[i].id = _fighters[i].Data.id;
            fighters[i].power = _fighters[i].GetEnemyMissionPower();
            fighters[i].health = _fighters[i].Data.normalizedHealth;
        }
        return fighters;
    }

    private static bool HasHealth(List<CombatFighter> _fighters)
    {
        foreach (CombatFighter fighter in _fighters)
        {
            if (fighter.Data.normalizedHealth > 0f)
            {
                return true;
            }
        }
        return false;
    }

    private void AddRound(bool _won, FightSimulator.Fighter[] _player, FightSimulator.Fighter[] _enemy)
    {
        MatchResult.RoundResult round = new MatchResult.RoundResult();
        round.winnerId = _won ? MatchSnapshot.playerInfo.id : MatchSnapshot.enemyInfo.id;
        Dictionary<string, MatchResult.FighterResult> playerSide = _won ? round.winnerFightersResults : round.loserFighterResults;
        Dictionary<string, MatchResult.FighterResult> enemySide = _won ? round.loserFighterResults : round.winnerFightersResults;
        for (int i = 0; i < _player.Length; i++)
        {
            playerSide.Add(_player[i].id, ApplyRound(playerFighters[i].Data, _player[i]));
        }
        for (int i = 0; i < _enemy.Length; i++)
        {
            enemySide.Add(_enemy[i].id, ApplyRound(enemyFighters[i].Data, _enemy[i]));
        }
        result.roundResults.Add(round);
    }

    /// <summary>
    /// The fighter takes the round's health and XP. XP only fills the fighter's level: what goes
    /// past its end is lost (LevelClamped) until the fighter levels up.
    /// </summary>
    private static MatchResult.FighterResult ApplyRound(FighterData _data, FightSimulator.Fighter _round)
    {
        MatchResult.FighterResult fighterResult = new MatchResult.FighterResult();
        fighterResult.fighterId = _data.id;
        int room = Mathf.Max(0, _data.GetTotalExpToNextLevel() - _data.GetExp());
        fighterResult.xp = Mathf.Min(_round.xp, room);
        fighterResult.xpGainReason = _round.xp > room ? MatchResult.FighterResult.XpGainReason.LevelClamped : MatchResult.FighterResult.XpGainReason.Combat;
        _data.ModifyXp(_data.GetExp() + fighterResult.xp);
        fighterResult.currentLevelProgress = _data.GetExpProgress();
        fighterResult.healthProgressDiff = _round.health - _data.normalizedHealth;
        _data.normalizedHealth = _round.health;
        fighterResult.normalizedHealth = _round.health;
        fighterResult.trainingLossRefreshedFeedback = _data.HasTrainingLost();
        return fighterResult;
    }

    /// <summary>
    /// Gives the match up: a last round is lost as the fighters stand, with no XP.
    /// </summary>
    public void Surrender()
    {
        FightSimulator.Fighter[] player = ToSimulator(playerFighters);
        FightSimulator.Fighter[] enemy = ToSimulator(enemyFighters);
        AddRound(false, player, enemy);
        EndMatch(true);
    }

    /// <summary>
    /// The player wins with more rounds won than lost, unless it surrendered. The city's
    /// gladiators keep their XP and health, a fight starts their training loss time over, and the
    /// end screen opens.
    /// </summary>
    private void EndMatch(bool _surrendered)
    {
        Fsm.ChangeState(endState);
        int won = 0;
        foreach (MatchResult.RoundResult round in result.roundResults)
        {
            won += round.IAmTheWinner(MatchSnapshot.playerInfo.id) ? 1 : 0;
        }
        result.winnerId = !_surrendered && won * 2 > result.roundResults.Count ? MatchSnapshot.playerInfo.id : MatchSnapshot.enemyInfo.id;

        foreach (CombatFighter fighter in playerFighters)
        {
            FighterData data = ((CityFighter)CityManager.Instance.GetEntity(fighter.Data.id)).Data;
            data.ModifyXp(fighter.Data.GetExp());
            FighterManager.Instance.ModifyHealth(data, fighter.Data.normalizedHealth);
            if (data.HasTrainingLost())
            {
                FighterManager.Instance.ResetTrainingLost(data);
            }
        }
        CityManager.Instance.Save();
        if (baseMatch != null)
        {
            baseMatch.MatchEnded(result);
        }
        endGameWindow.Open(result);
    }

    /// <summary>
    /// The fighter of the match with that id, or null.
    /// </summary>
    public CombatFighter GetFighter(string _fighterId)
    {
        CombatFighter fighter = playerFighters.Find(f => f.Data.id == _fighterId);
        return fighter != null ? fighter : enemyFighters.Find(f => f.Data.id == _fighterId);
    }

    /// <summary>
    /// Leaves the match for the city.
    /// </summary>
    public void ExitMatch()
    {
        if (MatchSnapshot == null)
        {
            return;
        }
        MatchSnapshot = null;
        Fsm.ChangeState(null);
        GameFSM.Instance.GoToCityScene(null, null);
        foreach (CombatFighter fighter in playerFighters)
        {
            Destroy(fighter.gameObject);
        }
        foreach (CombatFighter fighter in enemyFighters)
        {
            Destroy(fighter.gameObject);
        }
        playerFighters.Clear();
        enemyFighters.Clear();
        Destroy(hud.gameObject);
        cityUi.SetActive(true);
        if (arCombat != null)
        {
            if (arCombat.gameObject.activeSelf)
            {
                arCombat.Exit();
            }
            Destroy(arCombat.gameObject);
            arCombat = null;
        }
        if (endGameWindow.IsOpened)
        {
            endGameWindow.Close();
        }
    }
}
