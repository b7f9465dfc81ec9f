using UnityEngine;

/// <summary>
/// The match's HUD: the intro, the speed toggle (normal or faster) and the surrender button, which
/// shows while the fight runs.
/// </summary>
public class NewCombatHud : MonoBehaviour
{
    public CombatStartAnimation startAnimation;
    public RebornButton surrenderButton;
    public RebornButton speedButton;
    public CombatToggle speedToggle;
    public float fastTimeScale = 2f;

    private bool fast;

    void Awake()
    {
        surrenderButton.OnClickEvent += SurrenderButton_OnClickEvent;
        speedButton.OnClickEvent += speedToggle.OnClickToggle;
        speedButton.OnClickEvent += SpeedButton_OnClickEvent;
    }

    void OnDisable()
    {
        fast = false;
        Time.timeScale = 1f;
        speedToggle.ToggleOff();
    }

    /// <summary>
    /// Surrender can be tapped only while the fight runs; the back key taps it too.
    /// </summary>
    void Update()
    {
        bool fighting = CombatManager.Instance.Fsm.GetCurrentState() == CombatManager.Instance.combatState;
        surrenderButton.gameObject.SetActive(fighting);
        surrenderButton.interactable = fighting;
    }

    /// <summary>
    /// The fight begins, after the intro when _playIntro is set.
    /// </summary>
    public void StartCombat(bool _playIntro)
    {
        if (_playIntro)
        {
            startAnimation.DoAnimation(CombatManager.Instance.BeginCombat);
        }
        else
        {
            CombatManager.Instance.BeginCombat();
        }
    }

    private void SurrenderButton_OnClickEvent(GameObject _source)
    {
        CombatManager.Instance.Surrender();
    }

    private void SpeedButton_OnClickEvent(GameObject _source)
    {
        fast = !fast;
        Time.timeScale = fast ? fastTimeScale : 1f;
    }
}
