using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the game's error messages on a HUD text for a few seconds, and logs them.
/// </summary>
public class ErrorMessageManager : MonoBehaviour
{
    public static ErrorMessageManager Instance { get; private set; }

    public Text errorText;
    public float secondsVisible = 3f;
    public AudioClip errorSound;

    void Awake()
    {
        Instance = this;
        errorText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows an already localized message. A newer message replaces the shown one and restarts
    /// the time it stays.
    /// </summary>
    public void ShowError(string _msg, bool _playSound = false)
    {
        Debug.Log("Error shown: " + _msg);
        errorText.text = _msg;
        errorText.gameObject.SetActive(true);
        if (_playSound)
        {
            SoundManager.Instance.Play2DSound(errorSound);
        }
        CancelInvoke("Hide");
        Invoke("Hide", secondsVisible);
    }

    void Hide()
    {
        errorText.gameObject.SetActive(false);
    }
}
