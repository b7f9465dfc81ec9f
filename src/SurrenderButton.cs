using UnityEngine;

/// <summary>
/// The combat HUD's surrender button. The back key counts as a tap on it, so it only acts while
/// the button can be tapped.
/// </summary>
public class SurrenderButton : MonoBehaviour
{
    public void OnClickFromBackButton()
    {
        GetComponent<RebornButton>().OnPointerClick(null);
    }
}
