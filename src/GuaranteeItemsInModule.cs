using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of a chest preview: a guaranteed item's icon, tinted by rarity, and how many.
/// </summary>
public class GuaranteeItemsInModule : MonoBehaviour
{
    public Image icon;
    public Text value;
}
