using System;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// The content of a campaign.
/// A campaign can have several contents and every of them can have differente chances to appear.
/// </summary>
[Serializable]
public class CampaignGroup
{
    /// <summary>
    /// The name it's easier to read for designers.
    /// </summary>
    [SerializeField]
    private string m_name;

    public string Name
    {
        get { return m_name; }
        set { m_name = value; }
    }

    /// <summary>
    /// The chance for the campaign group to show on a random raffle.
    /// </summary>
    [SerializeField]
    [Range (0.0f, 1.0f)]
    private float m_chance;

    public float Chance
    {
        get { return m_chance; }
        set { m_chance = value; }
    }

    /// <summary>
    /// A JSON object with the information shown for this campaign group.
    /// </summary>
    [FormerlySerializedAs("m_content")]
    [SerializeField]
    private string m_contentJson;

    public string ContentJson
    {
        get { return m_contentJson; }
        set { m_contentJson = value; }
    }

    /// <summary>
    /// If true, the content it's used as raw data.
    /// Used when the campaign does not apply on a group raffle.
    /// </summary>
    [SerializeField]
    private bool m_isDefaultGroup = false;

    public bool IsDefaultGroup
    {
        get { return m_isDefaultGroup; }
        set { m_isDefaultGroup = value; }
    }

    /// <summary>
    /// True if the content is valid to be used.
    /// </summary>
    [SerializeField]
    private bool m_contentIsValid = false;

    public bool ContentIsValid
    {
        get { return m_contentIsValid; }
        set { m_contentIsValid = value; }
    }

    /// <summary>
    /// Returns a string that represents the current CampaignGroup.
    /// </summary>
    /// <returns>The string.</returns>
    public override string ToString()
    {
        return string.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, {8}: {9}, {10}: {11}", 
            "m_name", m_name, "m_chance", m_chance, "m_contentJson", m_contentJson,
            "Name", Name, "Chance", Chance, "ContentJson", ContentJson);
    }
}
