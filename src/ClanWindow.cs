using UnityEngine.UI;

/// <summary>
/// A clan's window; a visitor sees another player's clan in it.
/// </summary>
public class ClanWindow : FENLAREXWindow
{
    public Text clanNameLabel;

    public void MyClanStateAsVisitor(Clan _clan)
    {
        clanNameLabel.text = _clan.name;
    }
}
