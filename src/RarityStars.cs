using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of stars, one more for each rarity step: R1 shows one, R5 five.
/// </summary>
public class RarityStars : MonoBehaviour
{
    public Image[] stars;

    public void SetRarity(Rarity _rarity)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(i <= (int)_rarity);
        }
    }
}
