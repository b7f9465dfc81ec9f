using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The small builders the host's scene parts use to make UI objects, as a scene file would hold them.
/// </summary>
public static class UIBuilder
{
    public static GameObject Canvas(string _name)
    {
        GameObject go = new GameObject(_name);
        go.SetActive(false);
        go.AddComponent<Canvas>();
        return go;
    }

    /// <summary>
    /// An active UI object under _parent.
    /// </summary>
    public static GameObject UI(string _name, GameObject _parent)
    {
        GameObject go = new GameObject(_name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(_parent.transform, false);
        return go;
    }

    public static Text Label(string _name, GameObject _parent, string _text = "")
    {
        Text text = UI(_name, _parent).AddComponent<Text>();
        text.text = _text;
        return text;
    }

    public static Text LocalizedLabel(string _name, GameObject _parent, string _key)
    {
        Text text = Label(_name, _parent, "");
        text.gameObject.AddComponent<CustomLocalization>().key = _key;
        return text;
    }

    public static Image Picture(string _name, GameObject _parent)
    {
        return UI(_name, _parent).AddComponent<Image>();
    }

    /// <summary>
    /// A button under _parent, with a "Label" child showing _label unless it is null.
    /// </summary>
    public static RebornButton Button(string _name, GameObject _parent, string _label = null)
    {
        GameObject go = UI(_name, _parent);
        go.AddComponent<Image>();
        RebornButton button = go.AddComponent<RebornButton>();
        if (_label != null)
        {
            Label("Label", go, _label);
        }
        return button;
    }

    public static Slider Bar(string _name, GameObject _parent)
    {
        return UI(_name, _parent).AddComponent<Slider>();
    }

    public static Thumbnail Thumbnail(string _name, GameObject _parent)
    {
        Thumbnail thumbnail = UI(_name, _parent).AddComponent<Thumbnail>();
        thumbnail.rawImg = thumbnail.gameObject.AddComponent<RawImage>();
        return thumbnail;
    }

    /// <summary>
    /// Makes _go a press-and-hold button that opens _tooltip with a blank opening sound. The
    /// RebornButton comes first, as the tooltip button hooks it when it wakes.
    /// </summary>
    public static T TooltipButton<T>(GameObject _go, Tooltip _tooltip) where T : FENLAREXTooltipButton
    {
        _go.AddComponent<RebornButton>();
        T button = _go.AddComponent<T>();
        button.tooltip = _tooltip;
        button.tooltipSound = new AudioClip("TooltipOpen", 0.2f);
        return button;
    }

    /// <summary>
    /// A title and description panel, hidden until a held button opens it.
    /// </summary>
    public static T DescriptionTooltip<T>(string _name, GameObject _parent) where T : GeneralDescriptionTooltip
    {
        T panel = UI(_name, _parent).AddComponent<T>();
        panel.resouerceTitle = Label("Title", panel.gameObject);
        panel.descriptionLabel = Label("Description", panel.gameObject);
        return panel;
    }
}
