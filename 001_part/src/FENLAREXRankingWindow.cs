using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An event leaderboard's ranking as the server sends it, with the player's own row among the
/// others, best score first.
/// </summary>
public class FENLAREXRankingWindow : FENLAREXWindow
{
    public string leaderboardName;
    public RebornButton rowTemplate;

    private readonly Dictionary<GameObject, string> rowUsers = new Dictionary<GameObject, string>();

    public override void Open()
    {
        base.Open();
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
        leaderboard.entries.Sort((a, b) => b.score.CompareTo(a.score));

        rowTemplate.gameObject.SetActive(true);
        for (int i = 0; i < leaderboard.entries.Count; i++)
        {
            RebornButton row = Instantiate(rowTemplate, rowTemplate.transform.parent);
            row.name = "RankingRow" + (i + 1);
            row.GetComponentInChildren<Text>().text = (i + 1) + ". " + leaderboard.entries[i].userName + " " + leaderboard.entries[i].score;
            rowUsers.Add(row.gameObject, leaderboard.entries[i].userId);
        }
        rowTemplate.gameObject.SetActive(false);
    }
}
