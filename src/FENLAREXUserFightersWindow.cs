/*
 * Fills the residence window with one slot for each gladiator, ordered by power, plus empty slots
 * up to the residence's capacity. Each slot is marked as allowed or not and given the building
 * level that would unlock it. Slots are kept in gladiatorsInfoArray for FindGladiator and are
 * closed and destroyed when the window is disabled.
 */
using System.Collections.Generic;
using RebornLocalizationPublished;
using UnityEngine;

public class FENLAREXUserFightersWindow : FENLAREXGladiatorsActionWindow
{
    public delegate void InitializedHandler();
    public event InitializedHandler OnInitialize;

    public List<AvailableGladiatorInfo> gladiatorsInfoArray = new List<AvailableGladiatorInfo>();

    public AvailableGladiatorInfo defaultInfo;

    GladiatorResidence gladiatorHouse;

    public override void Open()
    {
        // This is read before base.Open, so myBuilding must already be set and must carry a
        // GladiatorResidence.
        gladiatorHouse = myBuilding.GetComponent<GladiatorResidence>();
        base.Open();

        CityFighter[] gladiatorsArray = GetSortedGladiators(SORTING.POWER);

        int maxGladiatorsSpots = gladiatorHouse.GetMaxGladiatorsAllowed();

        // With 3 gladiators and a capacity of 5, five slots are made and the last two are named
        // "Empty Slot 3" and "Empty Slot 4". Gladiators beyond capacity still get slots.
        int totalNumberOfGladiatorSpots = Mathf.Max(gladiatorsArray.Length, gladiatorHouse.GetMaxCapacity());

        defaultInfo.gameObject.SetActive(true);

        for (int i = 0; i < totalNumberOfGladiatorSpots; i++)
        {
            CityFighter fighter = null;
            if (i < gladiatorsArray.Length)
            {
                fighter = gladiatorsArray[i];
            }

            AvailableGladiatorInfo fighterSlot = Instantiate(defaultInfo);
            if (fighter != null)
            {
                fighterSlot.gameObject.name = fighter.Data.name;
            }
            else
            {
                fighterSlot.gameObject.name = "Empty Slot " + i;
            }

            fighterSlot.transform.SetParent(defaultInfo.transform.parent, false);

            // A slot is allowed when its index is below the current allowance, and i + 1 is the
            // number of gladiators that slot needs room for.
            fighterSlot.Open(fighter, i < maxGladiatorsSpots, GetMinLevelForCapacity(i + 1));

            gladiatorsInfoArray.Add(fighterSlot);
        }

        defaultInfo.gameObject.SetActive(false);

        if (OnInitialize != null) OnInitialize();
    }

    public AvailableGladiatorInfo FindGladiator(CityFighter _fighter)
    {
        AvailableGladiatorInfo slot = null;
        foreach (AvailableGladiatorInfo gladiatorSlot in gladiatorsInfoArray)
        {
            if (gladiatorSlot.fighter == _fighter)
            {
                slot = gladiatorSlot;
                break;
            }
        }
        return slot;
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);
    }

    /// <summary>
    /// Scans upward from the residence's current level for the first level whose allowance reaches
    /// _capacity. It returns -1 when no level up to the end of maxGladiatorsAllowed does.
    /// </summary>
    private int GetMinLevelForCapacity(int _capacity)
    {
        for (int level = gladiatorHouse.GetLevel(); level < gladiatorHouse.maxGladiatorsAllowed.Length; level++)
        {
            if (gladiatorHouse.GetMaxGladiatorsAllowed(level) >= _capacity)
            {
                return level;
            }
        }
        return -1;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        foreach (AvailableGladiatorInfo item in gladiatorsInfoArray)
        {
            item.Close();
            Destroy(item.gameObject);
        }
        // The list is emptied after the slots are destroyed, so the next Open starts without stale
        // entries.
        gladiatorsInfoArray.Clear();
    }
}
