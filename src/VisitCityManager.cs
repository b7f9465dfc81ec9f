using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Visits another player's city: the windows close, the player becomes a spectator (nothing
/// produces meanwhile), and a banner names whose city it is until its return button is tapped.
/// </summary>
public class VisitCityManager : MonoBehaviour
{
    private const string VISITING_KEY = "VISITING_CITY";

    public static VisitCityManager instance;

    public GameObject visitBanner;
    public Text visitLabel;
    public RebornButton returnButton;

    void Awake()
    {
        instance = this;
        returnButton.OnClickEvent += ReturnButton_OnClickEvent;
        visitBanner.SetActive(false);
    }

    /// <summary>
    /// _source names where the visit was started from, for the analytics.
    /// </summary>
    public void VisitCity(string _userId, string _source)
    {
        UserInfo user = JsonUtility.FromJson<UserInfo>(GameServer.Request("Users/" + _userId));
        EventTracker.Instance.UIInteraction("Visit", "City", _source);
        FENLAREXWindow.CloseAll();
        GameFSM.Instance.isSpectator = true;
        visitLabel.text = RebornLocalization.Get(VISITING_KEY, user.Username);
        visitBanner.SetActive(true);
    }

    private void ReturnButton_OnClickEvent(GameObject _source)
    {
        GameFSM.Instance.isSpectator = false;
        visitBanner.SetActive(false);
    }
}
