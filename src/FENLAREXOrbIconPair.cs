using UnityEngine;
using UnityEngine.UI;

public class FENLAREXOrbIconPair : MonoBehaviour
{
    public Image icon;
    public Text label;
    public bool checkEnoughOrbs;

    private OrbCollection orbCost;
    private Color? originalColor;

    void Awake()
    {
        // Set may have come first, on an icon that was never active, and kept the colour then.
        if (originalColor == null)
            originalColor = label.color;
    }

    /// <summary>
    /// Shows "x{quantity}" with the orb sprite. With checkEnoughOrbs set, the label is red when
    /// unaffordable; otherwise it gets the label's colour from before the first Set.
    /// </summary>
    public void Set(OrbCollection _orb)
    {
        orbCost = _orb;
        label.text = string.Format("x{0}", orbCost.quantity);
        icon.sprite = OrbManager.Instance.GetSprite(orbCost.orbColor, orbCost.orbSize);
        if (checkEnoughOrbs)
        {
            if (originalColor == null)
                originalColor = label.color;
            if (!OrbManager.Instance.HasEnoughOrbs(orbCost))
                label.color = Color.red;
            else
                label.color = originalColor.Value;
        }

        gameObject.SetActive(true);
    }

    public void Set(OrbManager.OrbColor _color, OrbManager.OrbSize _size, int _quantity)
    {
        Set(new OrbCollection(_color, _size, _quantity));
    }
}
