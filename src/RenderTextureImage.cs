using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI image that shows a rendered preview (a model rendered to a texture, or a 2D picture).
/// </summary>
public class RenderTextureImage : MonoBehaviour
{
    public RawImage image;

    public void SetTexture(Texture _texture)
    {
        image.texture = _texture;
        image.enabled = _texture != null;
    }

    /// <summary>
    /// Clears the preview.
    /// </summary>
    public void Remove()
    {
        SetTexture(null);
    }
}
