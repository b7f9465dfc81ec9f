/*
 * Holds a bonus type, its reason and its value, nothing more.
 */
using UnityEngine;

public class GeneralBonusData
{
    public BonusTypes bonusType;
    public GeneralBonusReason bonusReason;
    public float bonusValue;
}
