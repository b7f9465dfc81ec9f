using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A picture of a model (a fighter, an item, a chest) in a list. A scroll turns it off while it is
/// out of view: onShow and onHide tell its owner to take the picture or to drop it.
/// </summary>
public class Thumbnail : MonoBehaviour
{
    public delegate void OnShowHideEvent();
    public event OnShowHideEvent onShow;
    public event OnShowHideEvent onHide;

    public RawImage rawImg;

    private Texture2D snapshot;

    void OnEnable()
    {
        if (onShow != null) onShow();
    }

    void OnDisable()
    {
        if (onHide != null) onHide();
    }

    /// <summary>
    /// Takes the picture of _object with the render settings _renderConfig (moved by _offset; a
    /// fighter is _animated) in the image's size, shows it and, unless _keepObject, destroys the
    /// object. The engine here has no renderer, so the picture is blank.
    /// </summary>
    public void TakeSnapshot(string _id, GameObject _object, string _renderConfig, bool _animated, Vector2 _offset, bool _keepObject)
    {
        DestroyThumbnail();
        Rect rect = rawImg.GetComponent<RectTransform>().rect;
        snapshot = new Texture2D(Mathf.Max(1, (int)rect.width), Mathf.Max(1, (int)rect.height));
        snapshot.name = _id;
        Show(snapshot, 1f);
        if (!_keepObject)
        {
            Destroy(_object);
        }
    }

    /// <summary>
    /// Shows a ready texture (a 2D item's) at that scale.
    /// </summary>
    public void TakeSnapshot(Texture2D _texture, float _scale)
    {
        DestroyThumbnail();
        Show(_texture, _scale);
    }

    /// <summary>
    /// Drops the picture taken here.
    /// </summary>
    public void DestroyThumbnail()
    {
        Remove(snapshot != null);
    }

    /// <summary>
    /// Clears the image; with _destroy the picture taken here is destroyed too.
    /// </summary>
    public void Remove(bool _destroy)
    {
        rawImg.texture = null;
        rawImg.enabled = false;
        if (_destroy && snapshot != null)
        {
            Destroy(snapshot);
            snapshot = null;
        }
    }

    private void Show(Texture _texture, float _scale)
    {
        rawImg.texture = _texture;
        rawImg.enabled = true;
        rawImg.transform.localScale = Vector3.one * _scale;
    }
}
