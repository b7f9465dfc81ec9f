using System;
using UnityEngine;

/// <summary>
/// The game's flow: it holds the user's save and data, and starts the city scene.
/// </summary>
public class GameFSM : MonoBehaviour
{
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
    /// True while visiting another player's city: nothing there produces.
    /// </summary>
    public bool isSpectator;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The city scene has loaded: the running campaigns are assigned, the buildings are placed and
    /// its listeners told.
    /// </summary>
    void Start()
    {
        CampaignManager.RefreshCampaigns(TimeManager.Instance.GetServerTime(), gameData.campaigns);
        CityManager.Instance.LoadCity();
        if (SceneInitialized != null)
        {
            SceneInitialized(userSaveGame.GetUserInfo());
        }
    }
}
