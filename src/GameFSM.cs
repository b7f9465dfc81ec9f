using System;
using UnityEngine;
using Reborn;

/// <summary>
/// The game's flow: it holds the user's save and data, and starts the city scene.
/// </summary>
public class GameFSM : MonoBehaviour
{
    private static readonly string VIP_PRODUCT_ID = "vip_subscription";

    public static GameFSM Instance;

    /// <summary>
    /// The user's game state.
    /// </summary>
    public static GameData gameData = new GameData();

    /// <summary>
    /// The user's account part of the save.
    /// </summary>
    public static UserSaveGame userSaveGame = new UserSaveGame();

    /// <summary>
    /// Raised once the city scene has loaded, with the user whose city it is.
    /// </summary>
    public static event Action<UserInfo> SceneInitialized;

    /// <summary>
    /// Raised when the city scene goes away.
    /// </summary>
    public static event Action SceneExit;

    /// <summary>
    /// True while visiting another player's city: nothing there produces.
    /// </summary>
    public bool isSpectator;

    /// <summary>
    /// True while the game's bootstrap runs; gladiators lose no training meanwhile.
    /// </summary>
    public bool InitBoostrapRunning;

    /// <summary>
    /// Which scene the game is in: the city, the world map or a combat.
    /// </summary>
    public FSM fsm = new FSM();
    public FSM.FSMState cityState = new FSM.FSMState("City");
    public FSM.FSMState mapState = new FSM.FSMState("Map");
    public FSM.FSMState combatState = new FSM.FSMState("Combat");

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (SceneExit != null)
        {
            SceneExit();
        }
    }

    /// <summary>
    /// No tutorial runs in this build of the city.
    /// </summary>
    public bool IsTutorialActive()
    {
        return false;
    }

    /// <summary>
    /// Scene changes are immediate here, so no transition is ever running.
    /// </summary>
    public bool IsTransitionAcitve()
    {
        return false;
    }

    /// <summary>
    /// Back to the city of _user (the player's own when null), the one scene this build loads;
    /// _onLoaded runs once it is there.
    /// </summary>
    public void GoToCityScene(UserInfo _user, Action _onLoaded)
    {
        fsm.ChangeState(cityState);
        if (_onLoaded != null)
        {
            _onLoaded();
        }
    }

    /// <summary>
    /// The city scene has loaded: the running campaigns are assigned, the buildings are placed, the
    /// store tells whether the user is VIP, the camera takes over (after the intro fly-through on
    /// the first start) and the listeners are told.
    /// </summary>
    void Start()
    {
        fsm.ChangeState(cityState);
        CampaignManager.RefreshCampaigns(TimeManager.Instance.GetServerTime(), gameData.campaigns);
        bool firstStart = gameData.buildings.Count == 0;
        CityManager.Instance.LoadCity();
        GameData.SetVIPSuscription(AppStore.IsSubscribed(VIP_PRODUCT_ID));
        CameraBehaviour.Instance.Initialize(Vector3.zero);
        if (firstStart)
        {
            PlayIntro();
        }
        if (SceneInitialized != null)
        {
            SceneInitialized(userSaveGame.GetUserInfo());
        }
    }

    /// <summary>
    /// The fly-through over the new city, with the resource bar hidden until it ends.
    /// </summary>
    private void PlayIntro()
    {
        CityIntro intro = FindObjectOfType<CityIntro>();
        if (intro != null)
        {
            CityHud.Instance.DisableResourcesHud();
            intro.Initialize(CityHud.Instance.ActivateResourcesHud);
        }
    }

    private float skipInitializationUntil;

    /// <summary>
    /// The clan wars scene (the war map) is not rebuilt: its attack starts a war match at once.
    /// </summary>
    public void GoToClanWarsScene()
    {
        ClanWarsManager.Instance.StartWarMatch();
    }

    /// <summary>
    /// The next return from the background within _seconds does not restart the game.
    /// </summary>
    public void SkipInitializationWhenReturningFromBackground(int _seconds)
    {
        skipInitializationUntil = Time.realtimeSinceStartup + _seconds;
    }
}
