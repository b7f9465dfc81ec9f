/*
 * Shows its tooltip once the button has been held for secondsToEnable seconds, playing
 * tooltipSound just before. On release it either hides a tooltip that is already visible or
 * cancels the show that is still waiting.
 */
using UnityEngine;
using System.Collections;

public class FENLAREXTooltipButton : ToolTipAnchor
{
    public AudioClip tooltipSound;
    public RebornButton btn;
    public bool tooltipEnabled = true;
    public float secondsToEnable = 0.15f;

    /// <summary>
    /// Falls back to a RebornButton on the same object. Without one, no press events are wired and
    /// this component never opens the tooltip.
    /// </summary>
    private void Awake()
    {
        if(btn == null)
        {
            btn = GetComponent<RebornButton>();
        }
        if(btn == null)
        {
            return;
        }
        btn.OnPointerPressEvent += OnPressButton;
    }

    protected void OnPressButton(GameObject _source, bool _isPressed)
    {
        if(!tooltipEnabled)
            return;

        if(tooltip == null)
            return;

        if(_isPressed)
        {
            StartCoroutine(ShowWithDelay());
            return;
        }

        // A tooltip already visible is hidden without animation. Otherwise the release came before
        // the delay ended, so the waiting show is stopped.
        if(tooltip.isActiveAndEnabled)
        {
            tooltip.Hide(false);
            return;
        }

        StopAllCoroutines();
    }

    IEnumerator ShowWithDelay()
    {
        yield return new WaitForSeconds(secondsToEnable);
        SoundManager.Instance.Play2DSound(tooltipSound, SoundManager.SoundMangerAudiomixers.InGameSFX);
        ShowToolTip();
    }
}
