using UnityEngine;

/// <summary>
/// The forge's tables for weapons. The item window only hands it to its forge bar.
/// </summary>
public class ForgeWeaponSO : ScriptableObject
{
}
