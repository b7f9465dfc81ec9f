using UnityEngine;

/// <summary>
/// Fits a scroll's content to the rows it shows, so the scroll reaches exactly the last one.
/// </summary>
public class ScrollFitter : MonoBehaviour
{
    public RectTransform content;
    public float spacing;

    /// <summary>
    /// The content's height becomes the sum of its active rows' heights and the spacing between
    /// them.
    /// </summary>
    public void UpdateBounds()
    {
        float height = 0f;
        int rows = 0;
        for (int i = 0; i < content.childCount; i++)
        {
            RectTransform row = content.GetChild(i) as RectTransform;
            if (row != null && row.gameObject.activeSelf)
            {
                height += row.sizeDelta.y;
                rows++;
            }
        }
        if (rows > 1)
        {
            height += spacing * (rows - 1);
        }
        content.sizeDelta = new Vector2(content.sizeDelta.x, height);
    }
}
