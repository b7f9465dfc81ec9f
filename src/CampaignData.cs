using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Data object to hold save campaign information in the user container.
/// </summary>
[Serializable]
public class CampaignData
{
    public string CampaignId
    {
        get { return m_campaignId; }
    }

    public CampaignTypes CampaignType
    {
        get { return m_campaignType; }
    }

    public string CampaignName
    {
        get { return m_campaignName; }
    }

    public bool IsPersistent
    {
        get { return m_isPersistent; }
    }

    public string LastRefreshDateString
    {
        get { return m_lastRefreshDate; }
    }

    public int Version
    {
        get { return m_version; }
    }

    public bool IsActive
    {
        get { return m_isActive; }
    }

    public DateTime LastRefreshDate
    {
        get { return DateTime.Parse(m_lastRefreshDate, CultureInfo.InvariantCulture); }
        private set { m_lastRefreshDate = value.ToString(CultureInfo.InvariantCulture); }
    }

    public int GroupIndex
    {
        get { return m_groupIndex; }
    }

    public string GroupJsonContent
    {
        get { return m_groupJsonContent; }
    }

    public string GroupName
    {
        get { return m_groupName; }
    }

    public bool IsDefaultGroup
    {
        get { return m_isDefaultGroup; }
    }

    /// <summary>
    /// Campaign Id.
    /// </summary>
    [SerializeField]
    public string m_campaignId;

    /// <summary>
    /// Campaign Type.
    /// </summary>
    [SerializeField]
    public CampaignTypes m_campaignType;

    /// <summary>
    /// Campaign Name.
    /// </summary>
    [SerializeField]
    public string m_campaignName;

    /// <summary>
    /// Campaign persistent.
    /// </summary>
    [SerializeField]
    public bool m_isPersistent;

    /// <summary>
    /// Campaign last refresh date.
    /// </summary>
    [SerializeField]
    public string m_lastRefreshDate;

    /// <summary>
    /// Index of the assigned group.
    /// </summary>
    [SerializeField]
    public int m_groupIndex;

    /// <summary>
    /// JSON content assigned of the assigned group.
    /// </summary>
    [SerializeField]
    public string m_groupJsonContent;

    /// <summary>
    /// Is this a default group or result of a raffle in server side?
    /// </summary>
    [SerializeField]
    public bool m_isDefaultGroup;

    /// <summary>
    /// Name of the group.
    /// </summary>
    [SerializeField]
    public string m_groupName;

    /// <summary>
    /// Priority of the campaign.
    /// </summary>
    [SerializeField]
    public int m_priority;

    /// <summary>
    /// The campaign version of the saved data.
    /// </summary>
    [SerializeField]
    public int m_version;

    /// <summary>
    /// Has the campaign been processed?
    /// </summary>
    [SerializeField]
    public bool m_isActive;

    /// <summary>
    /// A constructor.
    /// </summary>
    public CampaignData ()
    {
        // The parameterless constructor stamps the local UTC clock, while the other constructors
        // use the server time they are given.
        RefreshDate (DateTime.UtcNow);
    }

    public CampaignData(Campaign campaign, DateTime serverTime)
    {
        m_campaignId = campaign.Id;
        m_campaignType = campaign.Type;
        m_campaignName = campaign.DescriptiveName;
        m_isPersistent = campaign.IsPersistent;
        m_priority = campaign.Priority;
        m_version = campaign.Version;

        RefreshDate(serverTime);
    }

    public void UpdateCampaignDataOfSameType(Campaign campaign, DateTime serverTime)
    {
        // Only campaigns of the same type may replace this record. On a mismatch nothing changes
        // and the old refresh date is kept.
        if (m_campaignType != campaign.Type)
        {
            Debug.LogErrorFormat("[ERROR] In order to update a campaign with a new one, they both should have the same type");
            return;
        }

        // Unlike the constructor, the type is not copied, and the stored raffle group and active
        // flag are kept as they were.
        m_campaignId = campaign.Id;
        m_campaignName = campaign.DescriptiveName;
        m_isPersistent = campaign.IsPersistent;
        m_priority = campaign.Priority;
        m_version = campaign.Version;

        RefreshDate(serverTime);
    }

    /// <summary>
    /// Refresh method date.
    /// </summary>
    public void RefreshDate (DateTime serverTime)
    {
        LastRefreshDate = serverTime;
        // The date is stored as an invariant-culture string because DateTime is not serialized.
        // LastRefreshDate reads that string back, so a loaded record gives its saved date.
        m_lastRefreshDate = LastRefreshDate.ToString(CultureInfo.InvariantCulture);
    }

    public int Priority
    {
        get { return m_priority; }
        set { m_priority = value; }
    }

    /// <summary>
    /// Saves the result of a campaign raffle into persistent storage.
    /// </summary>
    /// <param name="contentIndex">The index of the elected content.</param>
    /// <param name="jsonContent">The json content of the given content.</param>
    /// <param name="groupName">The name of the given group.</param>
    /// <param name="isDefaultGroup">Is this a default group or an elected result of a raffle?</param>
    public void SaveCampaignRaffleGroup (int contentIndex, string jsonContent, string groupName, bool isDefaultGroup)
    {
        m_groupIndex = contentIndex;
        m_groupJsonContent = jsonContent;
        m_groupName = groupName;
        m_isDefaultGroup = isDefaultGroup;
    }

    /// <summary>
    /// Returns a detailed string that represents the current CampaignData object.
    /// </summary>
    /// <returns>A detailed string.</returns>
    public override string ToString()
    {
        return string.Format ("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, {8}: {9}",
            "m_campaignId", m_campaignId,
            "m_campaignType", m_campaignType,
            "m_isPersistent", m_isPersistent,
            "m_lastRefreshDate", m_lastRefreshDate,
            "m_groupIndex", m_groupIndex);
    }

    /// <summary>
    /// Changes the state of the campaign to active/inactive.
    /// Campaigns that have PERSISTENT flag as true can't be deactivated.
    /// </summary>
    /// <param name="isActive">If set to <c>true</c> is active.</param>
    public void ToggleActive(bool isActive)
    {
        // A persistent record may be switched on but never off. Turning it off is logged and
        // ignored, while setting it active is always allowed.
        if (m_isPersistent && !isActive)
        {
            Debug.LogError("[ERROR] You can't toggle off a persistent campaign data");
            return;
        }

        m_isActive = isActive;
    }
}
