using UnityEngine;

/// <summary>
/// Has no members; the type itself identifies this building.
/// </summary>
public class SeasonEventMerchant : Building
{
    //Just a wrapper like SculptorStatue...
    //so that the merchant's open button opens
    //the season event merchant.

}
