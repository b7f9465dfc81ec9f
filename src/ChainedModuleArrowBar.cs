/*
 * Shows the blue fill of a strip's end arrow only when that part counts as played.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChainedModuleArrowBar : MonoBehaviour
{
    public Image blueImg;

    public void Initialize(bool isPlayed)
    {
        blueImg.gameObject.SetActive(isPlayed);
    }
}
