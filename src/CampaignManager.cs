using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts the live-ops campaigns: reads the server's campaign collection, keeps the campaigns
/// running now and assigns the user a content group in each.
/// </summary>
public static class CampaignManager
{
    /// <summary>
    /// Updates the user's campaign data in _userCampaigns (one record per campaign type) for the
    /// campaigns running at _serverTime, the highest Priority holding its type. A new record, or one
    /// whose campaign or version changed, gets a raffled group; the others keep theirs. Records of
    /// campaigns no longer running are switched off. Returns the running records, highest Priority
    /// first; when the server's collection is not valid, none, and the records stay as they were.
    /// </summary>
    public static List<CampaignData> RefreshCampaigns(DateTime _serverTime, List<CampaignData> _userCampaigns)
    {
        List<CampaignData> running = new List<CampaignData>();
        CampaignCollection collection = JsonUtility.FromJson<CampaignCollection>(CampaignServer.GetCampaignCollection());
        if (!collection.IsValid())
        {
            Debug.LogWarning("[CampaignManager] The server sent no valid campaign collection");
            return running;
        }

        List<Campaign> active = new List<Campaign>();
        for (int i = 0; i < collection.Campaigns.Length; i++)
        {
            Campaign campaign = collection.Campaigns[i];
            DateTime weekStart;
            DateTime weekEnd;
            if (campaign.IsActive(_serverTime) && (!campaign.WeeklyCampaign ||
                (campaign.GetWeeklyStartAndEndDate(_serverTime, out weekStart, out weekEnd) && weekStart <= _serverTime && _serverTime <= weekEnd)))
            {
                active.Add(campaign);
            }
        }
        active.Sort((a, b) => b.Priority.CompareTo(a.Priority));

        for (int i = 0; i < active.Count; i++)
        {
            Campaign campaign = active[i];
            CampaignData data = _userCampaigns.Find(d => d.CampaignType == campaign.Type);
            if (running.Contains(data))
            {
                continue;
            }

            bool needsRaffle = data == null || data.CampaignId != campaign.Id || data.Version != campaign.Version;
            if (data == null)
            {
                data = new CampaignData(campaign, _serverTime);
                _userCampaigns.Add(data);
            }
            else
            {
                data.UpdateCampaignDataOfSameType(campaign, _serverTime);
            }

            if (needsRaffle)
            {
                int index = campaign.ContentRaffle();
                CampaignGroup group = campaign.GetGroup(index);
                data.SaveCampaignRaffleGroup(index, group.ContentJson, group.Name, group.IsDefaultGroup);
            }
            data.ToggleActive(true);
            running.Add(data);
        }

        for (int i = 0; i < _userCampaigns.Count; i++)
        {
            if (!running.Contains(_userCampaigns[i]))
            {
                _userCampaigns[i].ToggleActive(false);
            }
        }
        return running;
    }
}
