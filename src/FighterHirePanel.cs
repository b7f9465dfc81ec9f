using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The residence window's hire panel: a card for each gladiator on hire, made from the template
/// each time the window opens. The cards go when the window hides or closes, so no snapshot
/// arrives at a card that is gone.
/// </summary>
public class FighterHirePanel : MonoBehaviour
{
    public FENLAREXUserFightersWindow residenceWindow;
    public FighterHireInfo cardTemplate;

    private List<FighterHireInfo> cards = new List<FighterHireInfo>();

    void OnEnable()
    {
        residenceWindow.OnInitialize += ShowFightersToHire;
    }

    void OnDisable()
    {
        residenceWindow.OnInitialize -= ShowFightersToHire;
        foreach (FighterHireInfo card in cards)
        {
            card.Close();
            Destroy(card.gameObject);
        }
        cards.Clear();
    }

    private void ShowFightersToHire()
    {
        GladiatorResidence residence = (GladiatorResidence)CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
        foreach (CityFighter fighter in CityManager.Instance.fightersToHire)
        {
            FighterHireInfo card = Instantiate(cardTemplate, cardTemplate.transform.parent);
            card.name = "Hire " + fighter.Data.name;
            card.gameObject.SetActive(true);
            cards.Add(card.Initialize(residence, fighter));
        }
    }
}
