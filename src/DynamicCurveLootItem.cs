using UnityEngine;

/// <summary>
/// A loot of a DynamicCurveLootTable, on the prefab that holds what it gives. Its chance follows
/// a curve over the loot meta level, and it can't come before metaLevelLimit.
/// </summary>
public class DynamicCurveLootItem : GenericLootInfo
{
    public int metaLevelLimit;
    public AnimationCurve chanceByMetaLevel = new AnimationCurve();
}
