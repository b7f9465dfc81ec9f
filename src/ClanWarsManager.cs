using System;
using UnityEngine;

/// <summary>
/// The clan war as the server runs it: its state and the clan's standing. The server is asked
/// again every refreshSeconds, and the listeners are told when the state has changed.
/// </summary>
public class ClanWarsManager : MonoBehaviour
{
    public static ClanWarsManager Instance;

    /// <summary>
    /// Old state, new state.
    /// </summary>
    public static event Action<ClanWarState, ClanWarState> OnStateChange;

    public float refreshSeconds = 30f;

    public ClanWarState ClanWarState { get; private set; }

    private ClanWarsData data;

    void Awake()
    {
        Instance = this;
        data = JsonUtility.FromJson<ClanWarsData>(GameServer.Request("ClanWar"));
        ClanWarState = data.state;
        InvokeRepeating("Refresh", refreshSeconds, refreshSeconds);
    }

    private void Refresh()
    {
        data = JsonUtility.FromJson<ClanWarsData>(GameServer.Request("ClanWar"));
        if (data.state != ClanWarState)
        {
            ClanWarState old = ClanWarState;
            ClanWarState = data.state;
            if (OnStateChange != null)
            {
                OnStateChange(old, ClanWarState);
            }
        }
    }

    /// <summary>
    /// A match in the war: one for the clan war event that the server runs.
    /// </summary>
    public void StartWarMatch()
    {
        CombatManager.Instance.StartMatch(MatchMode.DEFAULT, JsonUtility.FromJson<ClanWarMultiplayerEvent>(GameServer.Request("ClanWarEvent")), false);
    }

    /// <summary>
    /// The clan's standing in the war, or null outside a war.
    /// </summary>
    public ClanWarsData GetClanWarData()
    {
        return ClanWarState == ClanWarState.None ? null : data;
    }
}
