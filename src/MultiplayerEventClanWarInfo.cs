/*
 * Adapts a multiplayer event entry to clan wars, so its main button leads to the war map or the
 * info window depending on the clan war state. InitInfo decides whether combat is possible and
 * sets the button label and timer. It runs on Initialize and on every ClanWarsManager state change
 * while the object is enabled. Every action requires a current clan, otherwise an error message is
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using com.ootii.Messages;


public class MultiplayerEventClanWarInfo : MultiplayerEventInfo
{
	public RebornButton goToClanWarSceneButton;
	public Text goToClanWarsButtonText;

	public const string CLAN_WARS_MUST_HAVE_CLAN_ERROR = "CLAN_WARS_MUST_HAVE_CLAN_ERROR";

	public const string GO_TO_CLAN_WARS_BUTTON_COMBAT = "CLAN_WARS_VIEW_WAR_MAP";

	public const string GO_TO_CLAN_WARS_BUTTON_NO_COMBAT = "CLAN_WARS_WINDOW_TITLE";

	/// <summary>
	/// True while the clan war state is InWar or InPreview; refreshed by InitInfo.
	/// </summary>
	private bool canCombat;

	public override void Initialize(MultiplayerEvent _multiplayerEvent, Nullable<DateTime> _serverDateTime, Action<MultiplayerEvent> _infoButtonAction, Action<MultiplayerEvent, bool, MatchDifficulties> _enterCombatAction, Action<MultiplayerEvent> _configureAction)
	{
		base.Initialize(_multiplayerEvent, _serverDateTime, _infoButtonAction, _enterCombatAction, _configureAction);

		InitInfo();
	}

	private void OnEnable()
	{
		goToClanWarSceneButton.OnClickEvent += GoToClanWarSceneButton_OnClickEvent;
		// This is a static event, and the matching removal in OnDisable stops disabled or
		// destroyed entries from being called.
		ClanWarsManager.OnStateChange += ClanWarsManager_OnStateChange;
	}

	private void OnDisable()
	{
		goToClanWarSceneButton.OnClickEvent -= GoToClanWarSceneButton_OnClickEvent;
		ClanWarsManager.OnStateChange -= ClanWarsManager_OnStateChange;
	}

	protected override void Info_OnClickEvent(GameObject _source)
	{
		if (Clan.Current != null)
		{
			CityHud.Instance.clanWarInfoWindow.Open();
		}
		else
		{
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(CLAN_WARS_MUST_HAVE_CLAN_ERROR), true);
		}
	}

	private void InitInfo()
	{
		canCombat = ClanWarsManager.Instance.ClanWarState == ClanWarState.InWar || ClanWarsManager.Instance.ClanWarState == ClanWarState.InPreview;
		if (canCombat)
		{
			goToClanWarsButtonText.text = RebornLocalization.Get(GO_TO_CLAN_WARS_BUTTON_COMBAT);
			timeLeft.SetActive(true);
		}
		else
		{
			goToClanWarsButtonText.text = RebornLocalization.Get(GO_TO_CLAN_WARS_BUTTON_NO_COMBAT);
			timeLeft.SetActive(false);
		}
		// The base entry's combat button, configure button and error object are always hidden
		// here.
		enterCombatButton.gameObject.SetActive(false);
		configureButton.gameObject.SetActive(false);
		errorGameObject.SetActive(false);
	}

	private void ClanWarsManager_OnStateChange(ClanWarState _oldState, ClanWarState _newState)
	{
		InitInfo();
	}

	private void GoToClanWarSceneButton_OnClickEvent(GameObject _source)
	{
		if (Clan.Current != null)
		{
			// In combat states, all windows are closed and the clan wars scene loads; otherwise
			// the info window opens.
			if (canCombat)
			{
				EventTracker.Instance.UIInteraction("GoTo", "ClanWars", "Scene");
				FENLAREXWindow.CloseAll(null);
				GameFSM.Instance.GoToClanWarsScene();
			}
			else
			{
				CityHud.Instance.clanWarInfoWindow.Open();
			}
		}
		else
		{
			ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(CLAN_WARS_MUST_HAVE_CLAN_ERROR), true);
		}
	}
}
