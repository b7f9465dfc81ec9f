/*
 * Headquarters variant of the building window that also lists the buildings unlocked at the next
 * HQ level. Open creates one entry per building returned by CityManager for that level, each
 * showing how many more are allowed; Close destroys those entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class FENLAREXHeadquarterSelectedWindow : FENLAREXBuildingSelectedWindow
{
    public ScrollFitter scrollFitter;
    public GameObject unlockGrp;
    public FENLAREXUnlockHqBuilding defaultUnlockBuilding;

    List<FENLAREXUnlockHqBuilding> unlocksHqBuildings = new List<FENLAREXUnlockHqBuilding>();

    public override void Open(Building _building)
    {
        base.Open(_building);

        // At max level, the unlocks for the current level are listed instead.
        int selectedBuildingLevel = _building.GetLevel();
        if (!_building.IsAtMaxLevel())
        {
            // Caso não esteja ao máximo, tem de mostrar os que irá desbloquear o próximo level.
            selectedBuildingLevel++;
        }

        if (canCreateTask)
        {
            // The template is enabled while cloning so the clones start active, then it is hidden
            // again.
            defaultUnlockBuilding.gameObject.SetActive(true);
            List<Building> newUnlocks = CityManager.Instance.GetUnlockedBuildings(selectedBuildingLevel);
            foreach (Building building in newUnlocks)
            {
                FENLAREXUnlockHqBuilding newUnlock = Instantiate(defaultUnlockBuilding);
                newUnlock.transform.SetParent(defaultUnlockBuilding.transform.parent, false);

                int maxAllowed = building.buildTaskProperty.GetMaxAllowed(selectedBuildingLevel);
                // The difference is the number added at this level; e.g. caps of 1 at level 4 and
                // 3 at level 5 show 2 for level 5.
                int previousMaxAllowed = building.buildTaskProperty.GetMaxAllowed(selectedBuildingLevel - 1);

                // maxAllowed == 1 marks the level at which the building first becomes available.
                bool firstUnlock = maxAllowed == 1;

                newUnlock.GetComponent<BuildingTooltipButton>().building = building;
                newUnlock.Initialize(building, (maxAllowed - previousMaxAllowed), firstUnlock);
                unlocksHqBuildings.Add(newUnlock);
            }
            defaultUnlockBuilding.gameObject.SetActive(false);
        }

        // The group is hidden when nothing was added, including when canCreateTask is false.
        if (unlocksHqBuildings.Count == 0)
        {
            unlockGrp.SetActive(false);
        }
        else
        {
            unlockGrp.SetActive(true);
            scrollFitter.UpdateBounds();
        }
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(true);

        foreach (FENLAREXUnlockHqBuilding unlock in unlocksHqBuildings)
        {
            Destroy(unlock.gameObject);
        }
        // A new list, so the count at the next Open starts at zero.
        unlocksHqBuildings = new List<FENLAREXUnlockHqBuilding>();
    }
}
