/*
 * Builds the training building's gladiator list. It sets the class icon from the building's
 * fighter type, clones the hidden template for each fighter in a custom order, pads with "hire
 * more" empty slots up to minSlots and raises OnInitialize. CustomTrainingSortGladiator supplies
 * the order: it moves fighters of the building's class to the front and ranks them by level-up,
 * promotion and training eligibility. FindGladiator looks up a listed fighter's slot afterwards.
 */
using System.Collections.Generic;
using RebornLocalizationPublished;
using UnityEngine;
using UnityEngine.UI;

public class FENLAREXTrainingWindow : FENLAREXGladiatorsActionWindow
{
    public delegate void InitializedHandler();

    public event InitializedHandler OnInitialize;

    public FENLAREXGladiatorTrainingInfo defaultInfo;
    public Image classImg;

    public override void Open(Building _building, CityFighter _highlighFighter, string _fromWhere)
    {
        base.Open(_building, _highlighFighter, _fromWhere);

        // The building must carry a TrainingBuilding component, and its type drives both the icon
        // and the sort.
        FighterTypes type = _building.GetComponent<TrainingBuilding>().type;
        classImg.sprite = FighterManager.Instance.GetClassSprite(type);

        defaultInfo.gameObject.SetActive(true);

        foreach (CityFighter fighter in CustomTrainingSortGladiator(type))
        {
            GameObject fighterSlot = Instantiate(defaultInfo.gameObject);
            fighterSlot.name = "Train " + fighter.Data.name;
            fighterSlot.transform.SetParent(defaultInfo.transform.parent, false);

            // Initialize returns the slot info it set up, and that return value is what goes into
            // gladiatorListInfo.
            FENLAREXGladiatorActionInfo trainSlotInfo = fighterSlot.GetComponent<FENLAREXGladiatorActionInfo>().Initialize(fighter, _building, this);
            gladiatorListInfo.Add(trainSlotInfo);
        }

        defaultInfo.gameObject.SetActive(false);
        // Padding covers only the shortfall: with 2 fighters and minSlots 4, two empty slots are
        // appended after them.
        for (var i = gladiatorListInfo.Count; i < minSlots; i++)
        {
            FENLAREXEmptySlot fighterEmptySlot = Instantiate(emptyInfo);
            fighterEmptySlot.name = "Empty";
            fighterEmptySlot.transform.SetParent(defaultInfo.transform.parent, false);
            fighterEmptySlot.Initialize(true, RebornLocalization.Get("HIRE_MORE_GLADIATORS"));
            gladiatorListInfo.Add(fighterEmptySlot);
        }

        if (OnInitialize != null) OnInitialize();
    }

    public FENLAREXGladiatorTrainingInfo FindGladiator(CityFighter _fighter)
    {
        // Returns the first slot whose gladiator is the given fighter, compared by reference, or
        // null when none matches.
        FENLAREXGladiatorTrainingInfo slot = null;
        foreach (FENLAREXGladiatorTrainingInfo gladiatorSlot in gladiatorListInfo)
        {
            if (gladiatorSlot.gladiator == _fighter)
            {
                slot = gladiatorSlot;
                break;
            }
        }
        return slot;
    }
    
    /// <summary>
    /// Put the gladiators of the building's class at the top, and among them move up
    /// the ones that can level up or promote, then the ones that can train
    /// </summary>
    private CityFighter[] CustomTrainingSortGladiator(FighterTypes _type)
    {
        CityFighter[] sortingArray = CityManager.Instance.GetAllFighters().ToArray();

        CityFighter item;
        // end marks where the known non-matching tail begins: every index from end onward holds a
        // fighter of another class.
        int end = sortingArray.Length;
        for (int i = 0; i < sortingArray.Length; i++)
        {
            // A fighter of another class at i is swapped with the nearest matching fighter,
            // searched from end-1 back toward i. For example, with types [B, A, B, A] and class A,
            // i=0 swaps with index 3, giving [A, A, B, B], and end becomes 3.
            if (sortingArray[i].Data.type != _type)
            {
                int secondHand = end - 1;
                // Once the search window is empty, the front block is complete and the remaining
                // entries keep their places.
                if (secondHand <= i) break;
                for (; secondHand > i; secondHand--)
                {
                    if (sortingArray[secondHand].Data.type == _type)
                    {
                        item = sortingArray[secondHand];
                        sortingArray[secondHand] = sortingArray[i];
                        sortingArray[i] = item;
                        break;
                    }
                }

                // If no match was found, secondHand has stopped at i, so end becomes i and the
                // next foreign fighter ends the outer loop.
                end = secondHand;
            }
            // Each newly placed class member gets one pass of neighbour swaps toward the front.
            // Matching fighters sit together at the front, so z-1 is always of the same class.
            // Level-up or promote candidates move ahead of those that can do neither. Otherwise,
            // fighters that can train move ahead of those that can neither train nor level up.
            if (sortingArray[i].Data.type == _type)
            {
                for (var z = i; z > 0; z--)
                {
                    if (sortingArray[z].Data.CanLevelUp() || sortingArray[z].Data.CanPromote())
                    {
                        if (!sortingArray[z - 1].Data.CanLevelUp() && !sortingArray[z - 1].Data.CanPromote())
                        {
                            item = sortingArray[z];
                            sortingArray[z] = sortingArray[z - 1];
                            sortingArray[z - 1] = item;
                        }
                    }
                    else if (((TrainingBuilding)myBuilding).CanDoAction(sortingArray[z], "TRAINING_BUILDING").canDoAction == true && ((TrainingBuilding)myBuilding).CanDoAction(sortingArray[z - 1], "TRAINING_BUILDING").canDoAction == false && !sortingArray[z - 1].Data.CanLevelUp() && !sortingArray[z - 1].Data.CanPromote())
                    {
                        item = sortingArray[z];
                        sortingArray[z] = sortingArray[z - 1];
                        sortingArray[z - 1] = item;
                    }
                }
            }
        }
        return sortingArray;
    }
}
