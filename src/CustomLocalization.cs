using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the localized text of its key into the Text of its object when it is enabled or the key
/// changes.
/// </summary>
public class CustomLocalization : MonoBehaviour
{
    public string key;

    private void OnEnable()
    {
        Refresh();
    }

    public void SetKey(string _key)
    {
        key = _key;
        Refresh();
    }

    private void Refresh()
    {
        Text text = GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(key))
        {
            text.text = RebornLocalization.Get(key);
        }
    }
}
