using UnityEngine.UI;

/// <summary>
/// The clan war's state and what the player's clan has won in it.
/// </summary>
public class ClanWarInfoWindow : FENLAREXWindow
{
    private const string STANDING_KEY = "CLAN_WARS_STANDING";
    private const string NO_WAR_KEY = "CLAN_WARS_NO_WAR";

    public Text standingLabel;

    public override void Open()
    {
        base.Open();
        ClanWarsData data = ClanWarsManager.Instance.GetClanWarData();
        standingLabel.text = data == null ? RebornLocalization.Get(NO_WAR_KEY) : RebornLocalization.Get(STANDING_KEY, data.GetWinningFame().ToString(), data.GetWinningXP().ToString());
    }
}
