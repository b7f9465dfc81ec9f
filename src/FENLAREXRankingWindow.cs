/*
 * Rebuilds the ranking rows on every open: it fetches the named leaderboard from the server, adds
 * the player's own score as one more entry, sorts by score, clones one row per entry and keeps
 * each row's user id for taps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An event leaderboard's ranking as the server sends it, with the player's own row among the
/// others, best score first. A tap on another player's row opens the options for that player.
/// </summary>
public class FENLAREXRankingWindow : FENLAREXWindow
{
    public string leaderboardName;
    public RebornButton rowTemplate;
    public PlayerOptionsTooltip playerOptions;

    private readonly Dictionary<GameObject, string> rowUsers = new Dictionary<GameObject, string>();

    public override void Open()
    {
        base.Open();
        // Rows from the last opening are destroyed first, so reopening never duplicates them.
        foreach (GameObject row in rowUsers.Keys)
        {
            Destroy(row);
        }
        rowUsers.Clear();

        Leaderboard leaderboard = JsonUtility.FromJson<Leaderboard>(GameServer.Request("Leaderboards/" + leaderboardName));
        LeaderboardEntry own = new LeaderboardEntry();
        own.userName = GameFSM.userSaveGame.GetUserInfo().Username;
        own.score = GameServer.GetScore(leaderboardName);
        leaderboard.entries.Add(own);
        // Comparing b to a sorts highest first: scores 40, 90, 60 become 90, 60, 40, numbered 1 to
        // 3.
        leaderboard.entries.Sort((a, b) => b.score.CompareTo(a.score));

        // The template is active only while cloning, so the clones start active and the template
        // stays hidden.
        rowTemplate.gameObject.SetActive(true);
        for (int i = 0; i < leaderboard.entries.Count; i++)
        {
            RebornButton row = Instantiate(rowTemplate, rowTemplate.transform.parent);
            row.name = "RankingRow" + (i + 1);
            row.GetComponentInChildren<Text>().text = (i + 1) + ". " + leaderboard.entries[i].userName + " " + leaderboard.entries[i].score;
            row.OnClickEvent += Row_OnClickEvent;
            rowUsers.Add(row.gameObject, leaderboard.entries[i].userId);
        }
        rowTemplate.gameObject.SetActive(false);
    }

    private void Row_OnClickEvent(GameObject _source)
    {
        // A row whose entry has a null or empty user id opens nothing.
        if (!string.IsNullOrEmpty(rowUsers[_source]))
        {
            playerOptions.Initialize(rowUsers[_source], _source.transform.position);
        }
    }
}
