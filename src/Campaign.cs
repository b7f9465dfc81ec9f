using System;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// The controller class for campaigns.
/// </summary>
[System.Serializable]
public class Campaign
{
    [SerializeField]
    private bool m_isRunning = false;

    /// <summary>
    /// The name it's easier to read for designers.
    /// </summary>
    [SerializeField]
    private string m_descriptiveName;

    /// <summary>
    /// A unique Id that identifies the campaign.
    /// </summary>
    [SerializeField]
    private string m_id;

    public string DescriptiveName
    {
        get { return m_descriptiveName; }
        set { m_descriptiveName = value; }
    }

    public string Id
    {
        get { return m_id; }
    }

    /// <summary>
    /// The campaign type.
    /// </summary>
    [SerializeField]
    public CampaignTypes m_type;

    public CampaignTypes Type
    {
        get { return m_type; }
        set { m_type = value; }
    }

    /// <summary>
    /// List of Campaign groups. The client will pick one group from this list after making a raffle.
    /// </summary>
    [FormerlySerializedAs("m_contents")]
    [SerializeField]
    private List<CampaignGroup> m_groups = new List<CampaignGroup> ();

    public List<CampaignGroup> Groups
    {
        get { return m_groups; }
    }

    /// <summary>
    /// The segment to which this campaign belongs.
    /// </summary>
    [SerializeField]
    private Segment m_segment = new Segment ();

    public Segment Segment
    {
        get { return m_segment; }
    }

    /// <summary>
    /// The campaign priority.
    /// </summary>
    [SerializeField]
    private int m_priority = 0;

    public int Priority
    {
        get { return m_priority; }
        set { m_priority = value; }
    }

    /// <summary>
    /// If true, the content must always be delivered by the client.
    /// </summary>
    [SerializeField]
    private bool m_isPersistent = false;

    public bool IsPersistent
    {
        get { return m_isPersistent; }
        set { m_isPersistent = value; }
    }

    /// <summary>
    /// The campaign appear date.
    /// This value is in UTC time, its format is YYYY-MM-DDTHH:mm:ss  (e.g. 2018-06-19T17:49:00)
    /// </summary>
    [SerializeField]
    private string m_startDate;

    public string StartDate
    {
        get { return m_startDate; }
        set { m_startDate = value;
        ParseDates ();
    }
}

/// <summary>
/// The campaign disappear date, works like m_startDate but in the opposite direction.
/// This value is in UTC time, its format is YYYY-MM-DDTHH:mm:ss  (e.g. 2018-06-19T17:49:00)
/// </summary>
[SerializeField]
    private string m_endDate;

    public string EndDate
    {
        get { return m_endDate; }
        set { m_endDate = value;
            ParseDates();
        }
    }

    /// <summary>
    /// If true the campaign will be active and repeated every week.
    /// </summary>
    [SerializeField]
    private bool m_weeklyCampaign = false;

    public bool WeeklyCampaign
    {
        get { return m_weeklyCampaign; }
        set { m_weeklyCampaign = value; }
    }

    /// <summary>
    /// The start day of a weekly campaign. For example, if you want a campaign to be active every weekend, set this value to Saturday.
    /// </summary>
    [SerializeField]
    private DayOfWeek m_weekStartDay = DayOfWeek.Monday;

    public DayOfWeek WeekStartDay
    {
        get { return m_weekStartDay; }
        set { m_weekStartDay = value; }
    }

    /// <summary>
    /// The end day of a weekly campaign. For example, if you want a campaign to be active every weekend, set this value to Monday.
    /// </summary>
    [SerializeField]
    private DayOfWeek m_weekEndDay = DayOfWeek.Monday;

    public DayOfWeek WeekEndDay
    {
        get { return m_weekEndDay; }
        set { m_weekEndDay = value; }
    }

    [SerializeField]
    private bool m_forceDeleteUserCampaignLocalData = false;

    public bool ForceDeleteUserCampaignLocalData
    {
        get { return m_forceDeleteUserCampaignLocalData; }
        set { m_forceDeleteUserCampaignLocalData = value; }
    }

    public bool IsRunning
    {
        get { return m_isRunning; }
        set { m_isRunning = value; }
    }

    [SerializeField]
    private string m_weekStartHour;

    public string WeekStartHour
    {
        get { return m_weekStartHour; }
        set { m_weekStartHour = value; }
    }

    [SerializeField]
    private string m_weekEndHour;

    public string WeekEndHour
    {
        get { return m_weekEndHour; }
        set { m_weekEndHour = value; }
    }

    /// <summary>
    /// The campaign version. If the campaign changes for some reason, this value must be incremented to prevent any user to keep the old data version.
    /// </summary>
    [SerializeField]
    private int m_version;

    public int Version
    {
        get { return m_version; }
    }

    /// <summary>
    /// Object constructor. Internal use only.
    /// </summary>
    public Campaign ()
    {
        m_id = Guid.NewGuid ().ToString ();
    }

    public Campaign (string id)
    {
        m_id = id;
    }

    /* DateTimes are not serializable, given that this kind or raffle it's gonna be performed often
        * let's bake the dates to DateTime variables.
        * */
    private DateTime? m_startDateTimeUtc = null;
    private DateTime? m_endDateTimeUtc = null;

    /// <summary>
    /// Performs a random raffle to determine which of the campaign groups gets chosen.
    /// </summary>
    /// <returns>The campaign group index, 0 if no group is chosen.</returns>
    public int ContentRaffle()
    {
        int contentChoosen = 0;
        // Chances are compared against one draw in [0,1], so each group's Chance acts as a
        // cumulative upper bound and groups must be listed in ascending Chance order. With chances
        // 0.3, 0.7, 1.0 a draw of 0.5 picks index 1.
        float dice = UnityEngine.Random.value;

        for (int i = 0, size = m_groups.Count; i < size; ++i)
        {
            if (dice <= m_groups[i].Chance)
            {
                // If the draw exceeds every Chance, or the list is empty, index 0 is returned, so
                // the first group is also the fallback.
                contentChoosen = i;
                break;
            }
        }

        return contentChoosen;
    }

    /// <summary>
    /// Increases the campaign version.
    /// </summary>
    public void IncreaseVersion()
    {
        // The cached UTC dates are only filled when null, so ParseDates runs here again to pick up
        // date strings edited since the last parse.
        ++m_version;

        ParseDates();
    }

    public CampaignGroup GetGroup (int groupIndex)
    {
        if (null == m_groups || m_groups.Count == 0)
        {
            return null;
        }

        if (groupIndex < 0 || groupIndex >= m_groups.Count)
        {
            Debug.LogError (string.Format ("[ERROR] {0} is out of range. Value: {1} Allowed values [0,{2}]", "groupIndex", groupIndex, m_groups.Count - 1));
            // An out-of-range index is clamped to the last group instead of failing, so callers
            // still get a group after the error log.
            groupIndex = m_groups.Count - 1;
        }

        return m_groups[groupIndex];
    }

    public bool IsActive (DateTime now)
    {
        // Both bounds are inclusive. A missing start date counts as MinValue and a missing end
        // date as MaxValue, so a campaign without dates is always active.
        bool validStart = now >= GetStartDateTimeUtc ();
        bool validEnd = now <= GetEndDateTimeUtc ();
        return validStart && validEnd;
    }

    public bool ItWillBeActive (DateTime now)
    {
        // True only while both dates are still ahead of now, meaning the campaign has not started
        // yet.
        bool validStart = GetStartDateTimeUtc () > now;
        bool validEnd = GetEndDateTimeUtc () > now;
        return validStart && validEnd;
    }

    public bool ItWasActive (DateTime now)
    {
        // True only once both dates are behind now, meaning the campaign has ended.
        bool validStart = GetStartDateTimeUtc () < now;
        bool validEnd = GetEndDateTimeUtc () < now;
        return validStart && validEnd;
    }

    public DateTime GetStartDateTimeUtc ()
    {
        if (!m_startDateTimeUtc.HasValue)
        {
            ParseDates ();
        }

        // A null start string never sets the cache, so it stays null and parsing is retried on
        // every call.
        return m_startDateTimeUtc ?? DateTime.MinValue;
    }

    public DateTime GetEndDateTimeUtc ()
    {
        if (!m_endDateTimeUtc.HasValue)
        {
            ParseDates ();
        }

        return m_endDateTimeUtc ?? DateTime.MaxValue;
    }

    public bool IsStartDateValid ()
    {
        return DateIsValid (m_startDate);
    }

    public bool IsEndDateValid ()
    {
        return DateIsValid (m_endDate);
    }

    private bool DateIsValid (string dateString)
    {
        bool isValid = false;
        DateTime date;

        if (!string.IsNullOrEmpty (dateString) && DateTime.TryParse (dateString, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out date))
        {
            isValid = true;
        }

        return isValid;
    }

    private void ParseDates ()
    {
        // A date that was removed leaves no cached value behind.
        m_startDateTimeUtc = null;
        m_endDateTimeUtc = null;

        if (!string.IsNullOrEmpty (m_startDate))
        {
            DateTime date;
            // AdjustToUniversal turns a string carrying an offset into UTC; a string without one
            // is kept as written, which matches the UTC format documented on the fields.
            if (DateTime.TryParse (m_startDate, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date))
            {
                m_startDateTimeUtc = date;
            }
            else
            {
                Debug.LogError ("[ERROR] Can't parse date m_startDate");
                // An unparseable start falls back to MinValue, so it behaves as if the campaign
                // started long ago rather than never.
                m_startDateTimeUtc = DateTime.MinValue;
            }
        }

        if (!string.IsNullOrEmpty (m_endDate))
        {
            DateTime date;
            if (DateTime.TryParse (m_endDate, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date))
            {
                m_endDateTimeUtc = date;
            }
            else
            {
                Debug.LogError ("[ERROR] Can't parse date m_endDate");
                // An unparseable end falls back to MaxValue, so the campaign never expires by
                // date.
                m_endDateTimeUtc = DateTime.MaxValue;
            }
        }
    }

    /// <summary>
    /// Re-indexes the week to start on Monday (Monday 0 … Sunday 6), while DayOfWeek puts Sunday at
    /// 0. The table is rebuilt on every call.
    /// </summary>
    private int GetDayIndex (DayOfWeek dayofWeek)
    {
        Dictionary<string, int> table = new Dictionary<string, int> ();
        table.Add (DayOfWeek.Monday.ToString (), 0);
        table.Add (DayOfWeek.Tuesday.ToString (), 1);
        table.Add (DayOfWeek.Wednesday.ToString (), 2);
        table.Add (DayOfWeek.Thursday.ToString (), 3);
        table.Add (DayOfWeek.Friday.ToString (), 4);
        table.Add (DayOfWeek.Saturday.ToString (), 5);
        table.Add (DayOfWeek.Sunday.ToString (), 6);

        return table[dayofWeek.ToString ()];
    }

    public bool GetWeeklyStartAndEndDate (DateTime utcNow, out DateTime weeklyStartDate, out DateTime weeklyEndDate)
    {
        return GetWeeklyStartAndEndDate (utcNow, m_weekStartDay, m_weekStartHour, m_weekEndDay, m_weekEndHour, out weeklyStartDate, out weeklyEndDate);
    }

    public bool GetWeeklyStartAndEndDate (DateTime utcNow, DayOfWeek weekStartDay, string weekStartHour, DayOfWeek weekEndDay, string weekEndHour, out DateTime weeklyStartDate, out DateTime weeklyEndDate)
    {
        weeklyStartDate = DateTime.MaxValue;
        weeklyEndDate = DateTime.MinValue;

        // Non-weekly campaigns return false with start = MaxValue and end = MinValue, which is an
        // empty window.
        if (!m_weeklyCampaign)
        {
            return false;
        }

        TimeSpan startHour;
        // The hour strings use TimeSpan format, for example "08:00:00". A null or invalid value
        // makes the method return false.
        if (!TimeSpan.TryParse (weekStartHour, out startHour))
        {
            return false;
        }

        TimeSpan endHour;
        if (!TimeSpan.TryParse (weekEndHour, out endHour))
        {
            return false;
        }

        int startDayIndex = GetDayIndex (weekStartDay);
        int endDayIndex = GetDayIndex (weekEndDay);

        int nowDayIndex = GetDayIndex (utcNow.DayOfWeek);

        int daysUntilEndingReset = 0;

        // Days until the next end weekday, in the range 0..7. Today counts as 0 before the end hour
        // and 7 after it. Example: now Friday (4) and end Monday (0) gives 0 + 7 - 4 = 3.
        if (nowDayIndex < endDayIndex)
        {
            daysUntilEndingReset = endDayIndex - nowDayIndex;
        }
        else if (nowDayIndex > endDayIndex)
        {
            daysUntilEndingReset = endDayIndex + 7 - nowDayIndex;
        }
        else
        {
            daysUntilEndingReset = utcNow.TimeOfDay < endHour ? 0 : 7;
        }

        // The end day is counted from the campaign's start date when it has not started, from its
        // end date when it is over, and from now otherwise.
        if (ItWillBeActive (utcNow))
        {
            weeklyEndDate = GetStartDateTimeUtc ();
        }
        else if (ItWasActive (utcNow))
        {
            weeklyEndDate = GetEndDateTimeUtc ();
        }
        else
        {
            weeklyEndDate = utcNow;
        }

        weeklyEndDate = weeklyEndDate.AddDays (daysUntilEndingReset);
        int weekDutationInDays = 0;

        // The window length in days, in the range 1..7. Equal start and end days mean a full week.
        // Example: Saturday (5) to Monday (0) gives 0 + 7 - 5 = 2.
        if (startDayIndex < endDayIndex)
        {
            weekDutationInDays = endDayIndex - startDayIndex;
        }
        else if (startDayIndex > endDayIndex)
        {
            weekDutationInDays = endDayIndex + 7 - startDayIndex;
        }
        else
        {
            weekDutationInDays = 7;
        }

        weeklyStartDate = weeklyEndDate.AddDays (-weekDutationInDays);

        // Only the date parts are kept and the configured hours are applied. The new values have
        // Kind Unspecified, and TimeSpan day components are dropped.
        weeklyStartDate = new DateTime (weeklyStartDate.Year, weeklyStartDate.Month, weeklyStartDate.Day, startHour.Hours, startHour.Minutes, startHour.Seconds);
        weeklyEndDate = new DateTime (weeklyEndDate.Year, weeklyEndDate.Month, weeklyEndDate.Day, endHour.Hours, endHour.Minutes, endHour.Seconds);

        return true;
    }

    public void TestDates ()
    {
        // Logs every start/end weekday pair for seven consecutive days from a fixed UTC date at
        // 08:00.
        DateTime initDate = new DateTime (2019, 7, 7, 8, 0, 0, DateTimeKind.Utc);

        for (int i = 0; i < 7; ++i)
        {
            DateTime utcNow = initDate.AddDays (i).ToUniversalTime ();
            Debug.Log (string.Format ("------ Utc Now {0} DayOfWeek: {1} {2}", utcNow, utcNow.DayOfWeek, (int)utcNow.DayOfWeek));

            for (int j = 0; j < 7; ++j)
            {
                for (int k = 0; k < 7; ++k)
                {
                    DayOfWeek weekStartDay = (DayOfWeek)j;
                    DayOfWeek weekEndDay = (DayOfWeek)k;

                    DateTime weeklyStart;
                    DateTime weeklyEnd;
                    GetWeeklyStartAndEndDate (utcNow, weekStartDay, "08:00:00", weekEndDay, "08:00:00", out weeklyStart, out weeklyEnd);

                    double daysDurationofBonus = (weeklyEnd - weeklyStart).TotalDays;
                    double daysUntilStarts = (weeklyStart - utcNow).Days;
                    Debug.Log (string.Format ("Start Day {0} {1} End Day {2} {3} Start Date: {4} End Date {5} Days Left to Start {6} Length in days {7}", weekStartDay, (int)weekStartDay, weekEndDay, (int)weekEndDay, weeklyStart, weeklyEnd, daysUntilStarts, daysDurationofBonus));
                }
            }
        }
    }
}
