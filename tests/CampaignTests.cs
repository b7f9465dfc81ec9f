/*
 * Drives CampaignManager.RefreshCampaigns with chosen times and a list of saved campaign records,
 * checking which campaigns run, that each running one gets a group its record keeps, and that a
 * higher feed version raffles the group again. Tests that change the feed register a new
 * "Campaigns" text asset before refreshing. Campaign.IsActive and ContentRaffle are tested on
 * their own, and the last test goes through a whole start, save and restart of the city.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// P1: live-ops campaigns chosen from the server's feed, their groups raffled and kept in the user's data.
/// </summary>
public class CampaignTests : GameTest
{
    /// <summary>
    /// The strings carry no zone, so AdjustToUniversal applies no local offset and the clock values
    /// stay as written.
    /// </summary>
    private static DateTime Utc(string _date)
    {
        return DateTime.Parse(_date, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
    }

    /// <summary>
    /// Round-trips each record through JsonUtility, so the next refresh sees only what the save
    /// keeps, as after a restart.
    /// </summary>
    private static List<CampaignData> Load(List<CampaignData> _saved)
    {
        List<CampaignData> loaded = new List<CampaignData>();
        for (int i = 0; i < _saved.Count; i++)
        {
            loaded.Add(JsonUtility.FromJson<CampaignData>(JsonUtility.ToJson(_saved[i])));
        }
        return loaded;
    }

    [Fact]
    public void RunningCampaignsGetAGroupThatIsKeptUntilTheVersionChanges()
    {
        List<CampaignData> saved = new List<CampaignData>();
        // With an empty list, the refresh fills it with one record per running campaign, two here.
        List<CampaignData> running = CampaignManager.RefreshCampaigns(Utc("2025-06-14T12:00:00"), saved);

        Assert.Equal(new[] { "weekend-gold", "arena-herald" }, running.ConvertAll(d => d.CampaignId));
        Assert.StartsWith("Gold +", running[0].GroupName);
        Assert.StartsWith("Herald ", running[1].GroupName);
        Assert.Equal(2, saved.Count);

        // Next start, midweek: a new version raffles the held group again.
        saved = Load(saved);
        // The loaded record keeps the time of the refresh that wrote it.
        Assert.Equal(Utc("2025-06-14T12:00:00"), saved[0].LastRefreshDate);
        // A marker name shows below whether the group was raffled again or kept.
        saved.Find(d => d.CampaignId == "arena-herald").m_groupName = "held";
        // The server feed is parsed, its first campaign gets a higher version, and the result is
        // registered again, so the next refresh reads the changed feed.
        CampaignCollection feed = JsonUtility.FromJson<CampaignCollection>(CampaignServer.GetCampaignCollection());
        feed.Campaigns[0].IncreaseVersion();
        Resources.Register("Campaigns", new TextAsset(JsonUtility.ToJson(feed)));
        running = CampaignManager.RefreshCampaigns(Utc("2025-06-18T12:00:00"), saved);
        Assert.Equal(2, running[0].Version);
        Assert.StartsWith("Herald ", running[0].GroupName);
    }

    [Theory]
    [InlineData("2025-05-31T23:59:59", "weekly")]
    [InlineData("2025-06-02T07:59:00", "weekly,dated")]
    [InlineData("2025-06-02T08:01:00", "dated")]
    [InlineData("2025-07-01T00:00:00", "")]
    public void DateAndWeeklyWindowsChooseTheRunningCampaigns(string _now, string _expected)
    {
        // dated runs between its start and end; weekly runs from day 6 at 08:00 to day 1 at 08:00,
        // which as System.DayOfWeek are Saturday and Monday. The cases bear this out: the first is
        // a Saturday night before dated starts, the next two fall on Monday either side of 08:00,
        // and the last is a Tuesday after dated ends. Where both run, weekly, with priority 2, is
        // expected ahead of dated, with priority 1.
        Resources.Register("Campaigns", new TextAsset("{\"m_serverId\":\"test\",\"m_campaigns\":[" +
            "{\"m_id\":\"dated\",\"m_type\":0,\"m_priority\":1,\"m_startDate\":\"2025-06-01T00:00:00\",\"m_endDate\":\"2025-06-30T23:59:59\",\"m_groups\":[{\"m_name\":\"a\",\"m_chance\":1}]}," +
            "{\"m_id\":\"weekly\",\"m_type\":2,\"m_priority\":2,\"m_weeklyCampaign\":true,\"m_weekStartDay\":6,\"m_weekStartHour\":\"08:00:00\"," +
            "\"m_weekEndDay\":1,\"m_weekEndHour\":\"08:00:00\",\"m_groups\":[{\"m_name\":\"b\",\"m_chance\":1}]}]}"));

        List<CampaignData> running = CampaignManager.RefreshCampaigns(Utc(_now), new List<CampaignData>());

        Assert.Equal(_expected, string.Join(",", running.ConvertAll(d => d.CampaignId)));
    }

    [Fact]
    public void ARemovedEndDateNoLongerEndsTheCampaign()
    {
        Campaign campaign = new Campaign("dated");
        campaign.EndDate = "2025-06-01T00:00:00";
        Assert.False(campaign.IsActive(Utc("2025-06-14T12:00:00")));

        campaign.EndDate = null;

        Assert.True(campaign.IsActive(Utc("2025-06-14T12:00:00")));
    }

    [Fact]
    public void RaffleDrawsGroupsByTheirCumulativeChance()
    {
        Campaign campaign = new Campaign("raffle");
        // Read as cumulative thresholds, a roll below 0.2 picks group 0, group 1's range from 0.2
        // to 0.2 is empty, and the rest up to 1 picks group 2. So about 200 of 1000 draws go to
        // group 0, none to group 1.
        float[] chances = { 0.2f, 0.2f, 1f };
        for (int i = 0; i < chances.Length; i++)
        {
            CampaignGroup group = new CampaignGroup();
            group.Chance = chances[i];
            campaign.Groups.Add(group);
        }
        int[] drawn = new int[chances.Length];
        for (int i = 0; i < 1000; i++)
        {
            drawn[campaign.ContentRaffle()]++;
        }

        // The 150 to 250 band leaves room for random spread around the expected 200.
        Assert.InRange(drawn[0], 150, 250);
        Assert.Equal(0, drawn[1]);
    }

    [Fact]
    public void TheCityStartShowsTheRunningCampaignsAndTheNextStartKeepsTheirGroups()
    {
        System.IO.StringWriter first = new System.IO.StringWriter();
        StartSession(first);
        // The start text lists each running campaign with its group in brackets.
        Assert.Contains("Arena herald [Herald ", first.ToString());
        // The marker is put into the game data and saved; with the feed version unchanged, the
        // restart must show it rather than a newly raffled group.
        GameFSM.gameData.campaigns.Find(d => d.CampaignId == "arena-herald").m_groupName = "held";
        SaveGameManager.Instance.SaveGame();

        System.IO.StringWriter second = new System.IO.StringWriter();
        Restart(second);

        Assert.Contains("Arena herald [held]", second.ToString());
    }
}
