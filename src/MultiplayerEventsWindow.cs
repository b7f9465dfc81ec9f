using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The events that the server runs, one card each: the scored event, whose match the player can
/// enter, and the clan war. A card's info shows the event's description.
/// </summary>
public class MultiplayerEventsWindow : FENLAREXWindow
{
    public MultiplayerEventInfo scoredEventCard;
    public MultiplayerEventClanWarInfo clanWarCard;
    public Text infoLabel;

    public override void Open()
    {
        base.Open();
        infoLabel.text = string.Empty;
        DateTime now = TimeManager.Instance.GetServerTime();
        scoredEventCard.Initialize(JsonUtility.FromJson<ScoredEvent>(GameServer.Request("ScoredEvent")), now, ShowInfo, EnterCombat, null);
        clanWarCard.Initialize(JsonUtility.FromJson<ClanWarMultiplayerEvent>(GameServer.Request("ClanWarEvent")), now, ShowInfo, EnterCombat, null);
    }

    private void ShowInfo(MultiplayerEvent _event)
    {
        infoLabel.text = RebornLocalization.Get(_event.titleKey + "_INFO");
    }

    private void EnterCombat(MultiplayerEvent _event, bool _inAr, MatchDifficulties _difficulty)
    {
        Close();
        CombatManager.Instance.StartMatch(MatchMode.DEFAULT, _event, _inAr);
    }
}
