using System.IO;
using UnityEngine;

/// <summary>
/// Saves and loads the user's game as JSON files under Application.persistentDataPath: the user,
/// and the game data with the city's buildings, resources, orbs and tasks. A user with no save
/// starts with the starting resources, orbs and items; the city then builds its starting layout.
/// </summary>
public class SaveGameManager : MonoBehaviour
{
    private static readonly string USER_FILE = "user.json";
    private static readonly string GAME_DATA_FILE = "gamedata.json";
    private static readonly string NEW_USER_ITEMS_PATH = "Items/NewUserItems";

    /// <summary>
    /// The items a new user starts with, by the Resources paths of their definitions.
    /// </summary>
    [System.Serializable]
    private class NewUserItems
    {
        public string[] armory;
        public string[] consumables;
    }

    public static SaveGameManager Instance;

    public string newUsername;
    public FENLAREXResourcesCollection[] startingResources;
    public OrbCollection[] startingOrbs;

    void Awake()
    {
        Instance = this;
        LoadGame();
    }

    void OnApplicationQuit()
    {
        SaveGame();
    }

    public void SaveGame()
    {
        File.WriteAllText(GetPath(USER_FILE), JsonUtility.ToJson(GameFSM.userSaveGame));
        File.WriteAllText(GetPath(GAME_DATA_FILE), JsonUtility.ToJson(GameFSM.gameData));
    }

    private void LoadGame()
    {
        if (File.Exists(GetPath(GAME_DATA_FILE)))
        {
            GameFSM.userSaveGame = JsonUtility.FromJson<UserSaveGame>(File.ReadAllText(GetPath(USER_FILE)));
            GameFSM.gameData = JsonUtility.FromJson<GameData>(File.ReadAllText(GetPath(GAME_DATA_FILE)));
            return;
        }
        GameFSM.userSaveGame = new UserSaveGame();
        GameFSM.userSaveGame.user.Username = newUsername;
        GameFSM.gameData = new GameData();
        foreach (FENLAREXResourcesCollection resource in startingResources)
        {
            GameFSM.gameData.resources.Add(new FENLAREXResourcesCollection(resource.type, resource.quantity));
        }
        foreach (OrbCollection orbs in startingOrbs)
        {
            GameFSM.gameData.orbs.Add(new OrbCollection(orbs.orbColor, orbs.orbSize, orbs.quantity));
        }
        NewUserItems items = JsonUtility.FromJson<NewUserItems>(Resources.Load<TextAsset>(NEW_USER_ITEMS_PATH).text);
        foreach (string path in items.armory)
        {
            GameFSM.gameData.AddArmoryItem(new EquipableItemData(path), SlotType.Generic, false);
        }
        foreach (string path in items.consumables)
        {
            GameFSM.gameData.AddConsumableItem(new ConsumableItemData(path), false);
        }
    }

    private static string GetPath(string _file)
    {
        return Path.Combine(Application.persistentDataPath, _file);
    }
}
