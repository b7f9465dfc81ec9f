using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's tappable element. A tap raises OnClickEvent with this object and plays the click
/// sound; pressing and releasing raise OnPointerPressEvent. A non-interactable button ignores taps
/// and presses.
/// </summary>
public class RebornButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    private const string DEFAULT_CLICK_SOUND = "Sounds/ButtonClick";

    public delegate void SourceDelegate(GameObject source);
    public event SourceDelegate OnClickEvent;
    /// <summary>
    /// True on press, false on release.
    /// </summary>
    public event Action<GameObject, bool> OnPointerPressEvent;

    public AudioClip clickSound;
    /// <summary>
    /// Without a clickSound, the game's default click is played unless this is off.
    /// </summary>
    public bool useDefaultAudioClipIfNull = true;

    [SerializeField]
    private bool isInteractable = true;
    private Button button;

    /// <summary>
    /// The Unity Button on this object, if any.
    /// </summary>
    public Button Button
    {
        get
        {
            if (button == null)
            {
                button = GetComponent<Button>();
            }
            return button;
        }
    }

    /// <summary>
    /// Also set on the Button of this object, if there is one.
    /// </summary>
    public bool interactable
    {
        get { return isInteractable; }
        set
        {
            isInteractable = value;
            if (Button != null)
            {
                Button.interactable = value;
            }
        }
    }

    public void OnPointerClick(PointerEventData _eventData)
    {
        if (!isInteractable)
        {
            return;
        }

        AudioClip clip = clickSound;
        if (clip == null && useDefaultAudioClipIfNull)
        {
            clip = Resources.Load<AudioClip>(DEFAULT_CLICK_SOUND);
        }
        SoundManager.Instance.Play2DSound(clip);

        if (OnClickEvent != null)
        {
            OnClickEvent(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData _eventData)
    {
        if (isInteractable && OnPointerPressEvent != null)
        {
            OnPointerPressEvent(gameObject, true);
        }
    }

    public void OnPointerUp(PointerEventData _eventData)
    {
        if (OnPointerPressEvent != null)
        {
            OnPointerPressEvent(gameObject, false);
        }
    }
}
