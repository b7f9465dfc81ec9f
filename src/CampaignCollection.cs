using System;
using UnityEngine;

/// <summary>
/// A class that contains campaign collections.
/// </summary>
[Serializable]
public class CampaignCollection
{
    /// <summary>
    /// The server identifier of the collection.
    /// </summary>
    [SerializeField]
    private string m_serverId;

    public int Version
    {
        get { return m_version; }
    }

    //dataversion
    [SerializeField]
    private int m_version;

    [SerializeField]
    private Campaign[] m_campaigns;

    /// <summary>
    /// The content of the collection.
    /// </summary>
    public Campaign[] Campaigns
    {
        get { return m_campaigns; }
    }

    /// <summary>
    /// The server identifier.
    /// </summary>
    public string ServerId
    {
        get { return m_serverId; }
    }

    public bool IsValid()
    {
        // A collection needs both a server id and at least one campaign to count as valid.
        return !string.IsNullOrEmpty(ServerId) &&
            m_campaigns != null && m_campaigns.Length != 0;
    }

    /// <summary>
    /// Returns a detailed string that represents the current collection instance.
    /// </summary>
    /// <returns>The string.</returns>
    public override string ToString()
    {
        return string.Format("[{0}] m_serverId: {1} m_version: {2} campaigns: {3}",
            "CampaignCollection", m_serverId, m_version, m_campaigns.Length);
    }

    public bool SearchCampaignById(string id, out Campaign campaign)
    {
        bool found = false;
        campaign = null;

        // A linear scan that returns the first match, so with duplicate ids the earliest entry
        // wins. A null array throws here.
        for (int i = 0; i < m_campaigns.Length; ++i)
        {
            if (m_campaigns[i].Id == id)
            {
                found = true;
                campaign = m_campaigns[i];
                break;
            }
        }

        return found;
    }

#region json-serialization
    /// <summary>
    /// For json serialization only.
    /// </summary>
    public CampaignCollection()
    {
    }
#endregion
}
