/*
 * Shows or hides a notification button with a badge label; if no button is assigned, it uses a
 * RebornButton on the same object.
 */
using UnityEngine;
using UnityEngine.UI;


public class NotificationButton : MonoBehaviour
{
    public RebornButton button;
    public GameObject badge;
    public Text badgeTxt;

    private void Awake()
    {
        if (button == null)
        {
            button = GetComponent<RebornButton>();            
        }
    }

    public void Initialize(bool _enabled, string _badgeTxt = "!")
    {
        if (gameObject != null)
        {
            gameObject.SetActive(_enabled);
            badgeTxt.text = _badgeTxt;
        }
    }
}
