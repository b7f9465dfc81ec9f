/*
 * Lights or dims one strip connector: a played bar shows both the blue background and the arrow,
 * and an unplayed bar hides both.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChainedModuleScrollBar : MonoBehaviour
{
    public Image blueBgprev;
    public Image arrow;

    public void Initialize(bool _hasPlay)
    {
        if (_hasPlay == true)
            EnableBar();
        else
            DisableBar();
    }

    public void EnableBar()
    {
        blueBgprev.gameObject.SetActive(true);
        arrow.gameObject.SetActive(true);
    }

    public void DisableBar()
    {
        blueBgprev.gameObject.SetActive(false);
        arrow.gameObject.SetActive(false);
    }
}
