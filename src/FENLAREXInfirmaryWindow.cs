/*
 * Builds the infirmary's list of gladiator slots and keeps a healing-capacity label up to date.
 * Open clones the hidden template once for each fighter in health order. It then pads the list
 * with "hire more" empty slots up to minSlots, raises OnInitialize and fills the label.
 * TaskStatusChanged refreshes the label after the base handling.
 */
using RebornLocalizationPublished;
using UnityEngine;
using UnityEngine.UI;

public class FENLAREXInfirmaryWindow : FENLAREXGladiatorsActionWindow
{
    public delegate void InitializedHandler();
    public event InitializedHandler OnInitialize;

    public FENLAREXGladiatorInfirmaryInfo defaultInfo;
    public Text capacityText;

    public override void Open(Building _building, CityFighter _highlighFighter, string _fromWhere)
    {
        base.Open(_building, _highlighFighter, _fromWhere);

        // The template is active only while it is being cloned, so every copy starts active. It is
        // turned off again afterwards so it never shows as a slot of its own.
        defaultInfo.gameObject.SetActive(true);

        foreach (CityFighter fighter in GetSortedGladiators(SORTING.HEALTH))
        {
            GameObject fighterSlot = Instantiate(defaultInfo.gameObject);
            fighterSlot.name = "Heal " + fighter.Data.name;
            fighterSlot.transform.SetParent(defaultInfo.transform.parent, false);

            fighterSlot.GetComponent<FENLAREXGladiatorActionInfo>().Initialize(fighter, _building, this);
            gladiatorListInfo.Add(fighterSlot.GetComponent<FENLAREXGladiatorInfirmaryInfo>());
        }

        defaultInfo.gameObject.SetActive(false);

        // Empty slots fill only the shortfall: with 2 fighters and minSlots 5, three are added,
        // and with more fighters than minSlots none are.
        for (var i = gladiatorListInfo.Count; i < minSlots; i++)
        {
            FENLAREXEmptySlot fighterEmptySlot = Instantiate(emptyInfo);
            fighterEmptySlot.name = "Empty";
            fighterEmptySlot.transform.SetParent(defaultInfo.transform.parent, false);
            fighterEmptySlot.Initialize(true, RebornLocalization.Get("HIRE_MORE_GLADIATORS"));
            gladiatorListInfo.Add(fighterEmptySlot);
        }

        if (OnInitialize != null) OnInitialize();
        UpdateCapacity();
    }

    private void UpdateCapacity()
    {
        Infirmary infirmary = myBuilding as Infirmary;

        int capacity = infirmary.GetMaxGladiatorsHealing();

        // Counts every fighter in the city whose current action is healing, not only those listed
        // here. With three healers and an allowance of five, the label reads "3/5".
        int count = 0;
        foreach (CityFighter fighter in CityManager.Instance.GetAllFighters())
        {
            if (fighter.GetCurrentAction() == TaskTypes.HEALING)
            {
                count++;
            }
        }

        this.capacityText.text = RebornLocalization.Get("INFIRMARY_CAPACITY", count + "/"+capacity);
    }
    
    public override void TaskStatusChanged()
    {
        base.TaskStatusChanged();
        UpdateCapacity();
    }
}
