using System;
using System.Globalization;
using Reborn.TaskManaging;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An event's card in the events list: its title, the time it has left, and buttons for its info,
/// to enter its match and to configure the team for it. A button whose action is null is hidden.
/// </summary>
public class MultiplayerEventInfo : MonoBehaviour
{
    public Text titleLabel;
    public GameObject timeLeft;
    public Text timeLeftLabel;
    public RebornButton infoButton;
    public RebornButton enterCombatButton;
    public RebornButton configureButton;
    public GameObject errorGameObject;

    protected MultiplayerEvent multiplayerEvent;

    private Action<MultiplayerEvent> infoButtonAction;
    private Action<MultiplayerEvent, bool, MatchDifficulties> enterCombatAction;
    private Action<MultiplayerEvent> configureAction;

    void Awake()
    {
        infoButton.OnClickEvent += Info_OnClickEvent;
        enterCombatButton.OnClickEvent += EnterCombatButton_OnClickEvent;
        configureButton.OnClickEvent += ConfigureButton_OnClickEvent;
    }

    /// <summary>
    /// Shows the event. The time left is worked out from the server's time, when there is one.
    /// </summary>
    public virtual void Initialize(MultiplayerEvent _multiplayerEvent, Nullable<DateTime> _serverDateTime, Action<MultiplayerEvent> _infoButtonAction, Action<MultiplayerEvent, bool, MatchDifficulties> _enterCombatAction, Action<MultiplayerEvent> _configureAction)
    {
        multiplayerEvent = _multiplayerEvent;
        infoButtonAction = _infoButtonAction;
        enterCombatAction = _enterCombatAction;
        configureAction = _configureAction;

        titleLabel.text = RebornLocalization.Get(_multiplayerEvent.titleKey);
        timeLeft.SetActive(_serverDateTime.HasValue);
        if (_serverDateTime.HasValue)
        {
            DateTime end = DateTime.Parse(_multiplayerEvent.endDate, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            timeLeftLabel.text = Task<TaskTypes>.GetFormatedDate((end - _serverDateTime.Value).TotalSeconds);
        }
        infoButton.gameObject.SetActive(_infoButtonAction != null);
        enterCombatButton.gameObject.SetActive(_enterCombatAction != null);
        configureButton.gameObject.SetActive(_configureAction != null);
        errorGameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    protected virtual void Info_OnClickEvent(GameObject _source)
    {
        infoButtonAction(multiplayerEvent);
    }

    /// <summary>
    /// Enters the event's match at normal difficulty, outside AR.
    /// </summary>
    private void EnterCombatButton_OnClickEvent(GameObject _source)
    {
        enterCombatAction(multiplayerEvent, false, MatchDifficulties.NORMAL);
    }

    private void ConfigureButton_OnClickEvent(GameObject _source)
    {
        configureAction(multiplayerEvent);
    }
}
