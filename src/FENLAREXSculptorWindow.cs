using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sculptor's statues: a button for each, named after it, with its name and its orb cost (red
/// when the orbs are short). A statue chosen with enough orbs, while the city holds fewer statues
/// (placed ones count) than the sculptor keeps, is put beside a building its bonus reaches, and a
/// tap on it there builds it.
/// </summary>
public class FENLAREXSculptorWindow : FENLAREXWindow
{
    /// <summary>
    /// Cloned for each statue, then hidden. Its first text shows the name, its FENLAREXOrbIconPair
    /// the cost.
    /// </summary>
    public RebornButton statueTemplate;

    private List<RebornButton> statueButtons = new List<RebornButton>();
    private Sculptor sculptor;

    public void Open(Sculptor _sculptor)
    {
        base.Open();
        sculptor = _sculptor;
        statueTemplate.gameObject.SetActive(true);
        foreach (SculptorStatue statue in _sculptor.statues)
        {
            RebornButton statueButton = Instantiate(statueTemplate, statueTemplate.transform.parent, false);
            statueButton.name = statue.name;
            statueButton.GetComponentInChildren<Text>(true).text = RebornLocalization.Get(statue.nameKey);
            statueButton.GetComponentInChildren<FENLAREXOrbIconPair>(true).Set(statue.statueTaskProperty.orbCost);
            SculptorStatue chosen = statue;
            statueButton.OnClickEvent += (_source) => Place(chosen);
            statueButtons.Add(statueButton);
        }
        statueTemplate.gameObject.SetActive(false);
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
        foreach (RebornButton statueButton in statueButtons)
        {
            Destroy(statueButton.gameObject);
        }
        statueButtons.Clear();
    }

    private void Place(SculptorStatue _statue)
    {
        if (!OrbManager.Instance.HasEnoughOrbs(_statue.statueTaskProperty.orbCost))
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("NOT_ENOUGH_ORBS"), true);
            return;
        }
        if (CityManager.Instance.GetEntitiesOfType<SculptorStatue>().Count >= sculptor.GetMaxStatues())
        {
            ErrorMessageManager.Instance.ShowError(RebornLocalization.Get("_MAX_REACHED"), true);
            return;
        }
        CityManager.Instance.PlaceTempBuilding(_statue);
        CloseAll(null);
    }
}
