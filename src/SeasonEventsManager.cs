using UnityEngine;

/// <summary>
/// The season events that the server runs.
/// </summary>
public class SeasonEventsManager : MonoBehaviour
{
    public static SeasonEventsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public SeasonEvent GetActiveSeasonEvent()
    {
        return JsonUtility.FromJson<SeasonEvent>(GameServer.Request("SeasonEvent"));
    }
}
